using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>
    /// Holds the map the match is played on.
    /// </summary>
    public partial class MapHandler : MonoBehaviour
    {
        public static MapHandler Instance { get; private set; }

        [SerializeField] private Map map = new Map();

        private void Awake() => Instance = this;

        public Map GetMap() => map;

        public Map CurrentMap => map;
    }
}
