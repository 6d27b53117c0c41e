/*
 * Direction helpers convert between EDirection values and unit vectors, test whether two
 * directions are opposite, and give the Manhattan distance between grid cells. Node stores one
 * cell's walkability flags, an exit flag, G and H cost values whose sum is FCost, and a Parent
 * link. RectPadding and SpawnConfiguration are serializable data holders; the collectables code
 * reads a configuration's collectablesSpawns to place standalones and to decide which ghost house
 * surface cells may hold pellets.
 */
using System;
using UnityEngine;
using Utilities;

namespace SolnoNia
{
    public  static class Helpers
    {
        /// <summary>
        /// Only axis-aligned input maps exactly: after normalizing, each component is rounded to
        /// one decimal place. Zero or diagonal input, such as (1,1) becoming (0.7,0.7), falls back
        /// to Left.
        /// </summary>
        public static EDirection GetDirection(Vector2 _direction)
        {
            EDirection _finalDirection;
            // Left is both the default and the result for any input that matches none of the four
            // exact checks.
            _finalDirection = EDirection.Left;
            Vector2 _dirNormalized;
            _dirNormalized = _direction.normalized;
            _dirNormalized = new Vector2((float)Math.Round(_dirNormalized.x, 1), (float)Math.Round(_dirNormalized.y, 1));
            // At most one of these comparisons can match, so their order does not change the
            // result.
            if(_dirNormalized == new Vector2(-1, 0)) _finalDirection = EDirection.Left;
            if(_dirNormalized == new Vector2(0, 1)) _finalDirection = EDirection.Up;
            if(_dirNormalized == new Vector2(1, 0)) _finalDirection = EDirection.Right;
            if(_dirNormalized == new Vector2(0, -1)) _finalDirection = EDirection.Down;
            return _finalDirection;
        }
        public static Vector2 GetDirectionVector(EDirection _direction)
        {
            Vector2 _finalDirection;
            // Never returned as zero, because every path through the switch assigns a direction.
            _finalDirection = Vector2.zero;
            
            switch(_direction)
            {
                case EDirection.Left:
                    _finalDirection = Vector2.left;
                    break;
                
                case EDirection.Up:
                    _finalDirection = Vector2.up;
                    break;
                
                case EDirection.Right:
                    _finalDirection = Vector2.right;
                    break;
                
                case EDirection.Down:
                    _finalDirection = Vector2.down;
                    break;
                
                // An unknown value is treated as Left rather than zero, so callers always get a
                // unit vector.
                default:
                    _finalDirection = Vector2.left;
                    break;
            }
            
            return _finalDirection;
        }
        /// <summary>
        /// Mirrors GetDirectionVector with integer vectors, including the Left fallback for unknown
        /// values.
        /// </summary>
        public static Vector2Int GetDirectionVectorInt(EDirection _direction)
        {
            Vector2Int _finalDirection;
            _finalDirection = Vector2Int.zero;
            
            switch(_direction)
            {
                case EDirection.Left:
                    _finalDirection = Vector2Int.left;
                    break;
                
                case EDirection.Up:
                    _finalDirection = Vector2Int.up;
                    break;
                
                case EDirection.Right:
                    _finalDirection = Vector2Int.right;
                    break;
                
                case EDirection.Down:
                    _finalDirection = Vector2Int.down;
                    break;
                
                default:
                    _finalDirection = Vector2Int.left;
                    break;
            }
            
            return _finalDirection;
        }
        /// <summary>
        /// Negates A's vector and maps both back through GetDirection. For example, Left gives
        /// (-1,0), which negates to (1,0) and maps to Right, so (Left, Right) returns true.
        /// </summary>
        public static bool IsOppositeDirection(EDirection _directionA, EDirection _directionB) { return GetDirection(GetDirectionVector(_directionA)*-1) == GetDirection(GetDirectionVector(_directionB)); }
        /// <summary>
        /// Uses Vector2 equality, which tolerates only tiny float differences. (1,0) against (-1,0)
        /// is true, but (0.9,0) against (-1,0) is false.
        /// </summary>
        public static bool IsOppositeDirection(Vector2 _directionA, Vector2 _directionB) { return _directionA == _directionB*-1; }
        /// <summary>
        /// Manhattan distance: (1,2) to (4,0) gives 3 + 2 = 5.
        /// </summary>
        public static int GetHeuristicDistance(Vector2Int _vA, Vector2Int _vB)
        {
            int _dist;
            _dist = 0;
            _dist = Mathf.RoundToInt(Mathf.Abs(_vA.x - _vB.x));
            _dist += Mathf.RoundToInt(Mathf.Abs(_vA.y - _vB.y));
            
            return _dist;
        }
    }
    [System.Serializable]
    public partial class Node
    {
        [SerializeField] private Vector2Int gridPosition;
        /// <summary>
        /// The constructor does not set this, so it starts false unless it is assigned through
        /// IsExit or comes from serialized data.
        /// </summary>
        [SerializeField] private bool isExit;
        [SerializeField] private bool isWalkable;
        [SerializeField] private bool isLeftWalkable;
        [SerializeField] private bool isUpWalkable;
        [SerializeField] private bool isRightWalkable;
        [SerializeField] private bool isDownWalkable;
        /// <summary>
        /// The costs and Parent are not serialized, so they start at zero and null after
        /// deserialization.
        /// </summary>
        private int gCost;
        private int hCost;
        private Node parent;
        
        public Node(Vector2Int _gridPosition, bool _isWalkable, bool _isLeftWalkable, bool _isUpWalkable, bool _isRightWalkable, bool _isDownWalkable)
        {
            this.gridPosition = _gridPosition;
            this.isWalkable = _isWalkable;
            this.isLeftWalkable = _isLeftWalkable;
            this.isUpWalkable = _isUpWalkable;
            this.isRightWalkable = _isRightWalkable;
            this.isDownWalkable = _isDownWalkable;
        }
        public Vector2Int GridPos => gridPosition;
        public bool IsExit { get => isExit; set => isExit = value; }
        public bool IsWalkable { get => isWalkable; set => isWalkable = value; }
        public bool IsLeftWalkable { get => isLeftWalkable; set => isLeftWalkable = value; }
        public bool IsUpWalkable { get => isUpWalkable; set => isUpWalkable = value; }
        public bool IsRightWalkable { get => isRightWalkable; set => isRightWalkable = value; }
        public bool IsDownWalkable { get => isDownWalkable; set => isDownWalkable = value; }
        public int GCost { get => gCost; set => gCost = value; }
        public int HCost { get => hCost; set => hCost = value; }
        /// <summary>
        /// Computed on each read, for example GCost 3 plus HCost 5 gives 8.
        /// </summary>
        public int FCost
        {
            get
            {
                int _gCost;
                _gCost = GCost;
                int _hCost;
                _hCost = HCost;
                
                return _gCost + _hCost;
            }
        }
        public Node Parent { get => parent; set => parent = value; }
    }
    [System.Serializable]
    public partial struct RectPadding
    {
        public float left, right, top, bottom;
        public RectPadding(float _left, float _right, float _top, float _bottom)
        {
            left = _left;
            right = _right;
            top = _top;
            bottom = _bottom;
        }
    }
    [System.Serializable]
    public partial struct SpawnConfiguration
    {
        public bool isDebugHidden;
        public EDirection playerStartDirection;
        public Vector2Int playerSpawn;
        public Vector2Int[] AISpawn;
        /// <summary>
        /// Read by the collectables code through GetValues for per-type candidate cells and
        /// GetPositions for all candidate cells.
        /// </summary>
        public SerializableDictionary<ECollectableType, CollectableSpawns> collectablesSpawns;
        
        public SpawnConfiguration(bool _isDebugHidden, EDirection _playerStartDirection, Vector2Int _playerSpawn, Vector2Int[] _AISpawn, SerializableDictionary<ECollectableType, CollectableSpawns> _collectablesSpawns)
        {
            isDebugHidden = _isDebugHidden;
            playerStartDirection = _playerStartDirection;
            playerSpawn = _playerSpawn;
            AISpawn = _AISpawn;
            collectablesSpawns = _collectablesSpawns;
        }
        /// <summary>
        /// Leaves AISpawn and collectablesSpawns null, so this configuration cannot be used to
        /// place collectables.
        /// </summary>
        public static SpawnConfiguration None() { return new SpawnConfiguration(false, EDirection.Left, Vector2Int.zero, null, null); }
    }
}
