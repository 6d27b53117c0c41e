using System.Linq;
using UnityEngine;
using Utilities;

namespace SolnoNia
{
    /// <summary>
    /// The level as the panel and its collectables use it: the running level, its ghost houses,
    /// its tiles' size, the collectable prefabs, and what happens when something is collected.
    /// </summary>
    public partial class SolnoNia_Level
    {
        /// <summary>Columns and rows of the collectables' sprite atlas.</summary>
        public const int ATLAS_COLLECTABLE_COLU = 4;
        public const int ATLAS_COLLECTABLE_ROW = 4;

        [SerializeField] private SolnoNia_Retrieve retrieve = new SolnoNia_Retrieve();

        private static SolnoNia_Level instance;

        /// <summary>The level in the scene, found on first use.</summary>
        public static SolnoNia_Level Instance => instance != null ? instance : instance = FindObjectOfType<SolnoNia_Level>();

        /// <summary>The prefabs the level hands out.</summary>
        public SolnoNia_Retrieve Retrieve => retrieve;

        /// <summary>Whether a round is being played (started and not finished).</summary>
        public bool IsGameRunning => gameState != EGameState.None && !isLevelFinished;

        /// <summary>The spawn configuration of the current round.</summary>
        public SpawnConfiguration CurrentSpawn => spawn;

        public float TileWidth => navmesh.GetNodeSize().x;

        public float TileHeight => navmesh.GetNodeSize().y;

        /// <summary>
        /// The ghost house of the scene for a power-plant level or a regular one; an empty one is
        /// made when the scene has none.
        /// </summary>
        public static SolnoNia_Ghosthouse GetGhosthouse(bool _isPowerPlant)
        {
            SolnoNia_Ghosthouse[] _houses = FindObjectsOfType<SolnoNia_Ghosthouse>();
            SolnoNia_Ghosthouse _house = _houses.FirstOrDefault(_h => _h.IsPowerPlant == _isPowerPlant) ?? _houses.FirstOrDefault();
            return _house != null ? _house : new GameObject("Ghosthouse").AddComponent<SolnoNia_Ghosthouse>();
        }

        /// <summary>Stops the round and clears the board.</summary>
        public void Reset() => StopLevel();

        /// <summary>A pellet was eaten by an agent: scores it as any collectable.</summary>
        public void OnCollectableCollected(GameObject _collector, ECollectableType _collectableType, Vector2Int _gridPos) =>
            OnCollectableCollected(_collectableType);

        /// <summary>A standalone item was picked up: scores it as any collectable.</summary>
        public void OnStandaloneCollided(ECollectableType _collectableType, Vector2Int _gridPos) =>
            OnCollectableCollected(_collectableType);
    }

    /// <summary>The prefabs a level hands out: one standalone collectable per type.</summary>
    [System.Serializable]
    public class SolnoNia_Retrieve
    {
        public SerializableDictionary<ECollectableType, GameObject> standaloneCollectables = new SerializableDictionary<ECollectableType, GameObject>();
    }

    /// <summary>
    /// The ghost house of a maze: a block of cells around its centre where enemies start; no
    /// pellet lies inside it.
    /// </summary>
    public class SolnoNia_Ghosthouse : MonoBehaviour
    {
        [SerializeField] private bool isPowerPlant;
        [SerializeField] private Vector2Int centerGridPosition;
        [SerializeField] private Vector2Int size = Vector2Int.zero;

        public bool IsPowerPlant => isPowerPlant;

        public Vector2Int GetCenterGridPosition() => centerGridPosition;

        /// <summary>The house's floor, one flag a cell (every cell of the block).</summary>
        public bool[,] SurfaceTiles
        {
            get
            {
                bool[,] _tiles = new bool[size.x, size.y];
                for (int _x = 0; _x < size.x; _x++)
                    for (int _y = 0; _y < size.y; _y++)
                        _tiles[_x, _y] = true;
                return _tiles;
            }
        }

        /// <summary>The grid cells inside the house, the block centred on its centre.</summary>
        public Vector2Int[] InsidersTiles
        {
            get
            {
                Vector2Int _corner = centerGridPosition - new Vector2Int(size.x / 2, size.y / 2);
                Vector2Int[] _tiles = new Vector2Int[size.x * size.y];
                for (int _x = 0; _x < size.x; _x++)
                    for (int _y = 0; _y < size.y; _y++)
                        _tiles[_x * size.y + _y] = _corner + new Vector2Int(_x, _y);
                return _tiles;
            }
        }

        public bool IsInside(Vector2Int _gridPos) => InsidersTiles.Contains(_gridPos);
    }
}
