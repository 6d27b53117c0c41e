using UnityEngine;

namespace Handlers.PrefabAttachedHandlers
{
    /// <summary>The grid the match's map is laid on: the size of one cell.</summary>
    [System.Serializable]
    public class MatchTilemap
    {
        public Vector2 CellSize = Vector2.one;
    }

    /// <summary>The match being played on the scene: its map's grid.</summary>
    public class Match : MonoBehaviour
    {
        private static Match instance;

        public static Match Instance => instance != null ? instance : instance = FindObjectOfType<Match>();

        public MatchTilemap tilemap = new MatchTilemap();

        private void Awake() => instance = this;
    }
}
