using System.Linq;
using UnityEngine;

namespace Handlers.LobbyHandlers
{
    public partial class LobbyHandler
    {
        /// <summary>The panel of the collectables tab whose toggle is on; null when none is.</summary>
        public static GameObject CurrentTabPanel =>
            FindObjectsOfType<CollectablesTabHandler>().FirstOrDefault(t => t.toggle != null && t.toggle.isOn)?.gameObject;
    }
}
