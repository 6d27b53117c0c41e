using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The colour the entity's intercom calls show in.</summary>
        public Color IntercomColor = Color.white;
    }
}
