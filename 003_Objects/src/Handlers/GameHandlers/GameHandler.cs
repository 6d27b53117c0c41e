using Newtonsoft.Json;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// The game scene's handler; holds the serializer settings that the game's network snapshots share.
    /// </summary>
    public partial class GameHandler : MonoBehaviour
    {
        /// <summary>
        /// Used both ways for reconnection snapshots, so a round trip matches. Engine vectors expose
        /// copies of themselves (normalized), which are skipped rather than written again.
        /// </summary>
        public static readonly JsonSerializerSettings gameJsonSerializerSettings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };
    }
}
