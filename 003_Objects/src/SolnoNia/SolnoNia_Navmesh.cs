using System;
using System.Collections.Generic;
using UnityEngine;
using Utilities;

namespace SolnoNia
{
    public partial class SolnoNia_Navmesh : MonoBehaviour
    {
        #region FIELDS
        //Debug
        [Separator("Debug")]
        public bool showDebug = true;

        //General
        [Separator("General")]
        [SerializeField] private RectTransform origin = default;
        [SerializeField] private LayerMask wallMask = default;
        [SerializeField, PositiveValueOnly] private float minRadiusToBeWalkable = default;
        [SerializeField] private Vector2 offset = default;

        [SerializeField, PositiveValueOnly] private Vector2Int gridSize = Vector2Int.one;
        [SerializeField] private Vector2 nodeSize = Vector2.one;
        [SerializeField] private Vector2Int[] gridKeys = default;
        [SerializeField] private Node[] gridNodes = default;
        private Dictionary<Vector2Int, Node> grid = default;

        //Optional
        [Separator("Optional")]
        [SerializeField] private SolnoNia_Teleporter[] allExitPortals = default;
        public SolnoNia_Teleporter[] AllExitPortals => allExitPortals;
        #endregion


        private void Awake()
        {
            grid = new Dictionary<Vector2Int, Node>();
            for (int _i = gridKeys.Length - 1; _i >= 0; _i--)
                grid.Add(gridKeys[_i], gridNodes[_i]);
        }

        #region CONVERTIONS
        public Vector2Int WorldToGrid(Vector2 _worldPos)
        {
            Vector2 _screenPosition = RectTransformUtility.WorldToScreenPoint(null, _worldPos);
            RectTransformUtility.ScreenPointToLocalPointInRectangle(origin, _screenPosition, null, out Vector2 _localPosition);

            Vector2 _gridPosition = _localPosition - origin.anchoredPosition;
            float _minRadius = minRadiusToBeWalkable; if (_minRadius <= 0f) _minRadius = 1f;

            int _x = Mathf.FloorToInt(_gridPosition.x) / _minRadius.ToInt();
            int _y = Mathf.FloorToInt(_gridPosition.y) / _minRadius.ToInt();

            return new Vector2Int(_x + offset.x.ToInt(), _y + offset.y.ToInt());
        }

        public Vector2 GridToWorld(Vector2Int _gridPos)
        {
            float _minRadius = minRadiusToBeWalkable; if (_minRadius <= 0f) _minRadius = 1f;
            float _x = (float)_gridPos.x * _minRadius;
            float _y = (float)_gridPos.y * _minRadius;

            _x += offset.x;
            _y += offset.y;

            Vector2 _localPosition = origin.anchoredPosition + new Vector2(_x, _y);
            Vector2 _screenPoint = RectTransformUtility.WorldToScreenPoint(null, _localPosition);
            return RectTransformUtility.ScreenPointToWorldPointInRectangle(origin, _screenPoint, null, out Vector3 _worldPos) ? (Vector2)_worldPos : _localPosition;
        }
        #endregion

        #region NODES
        public Vector2Int GetNearestNodePos(Vector2 _worldPos) => ClampNodePos(WorldToGrid(_worldPos));

        /// <summary>
        /// Get the nearest walkable position if the position is not walkable
        /// </summary>
        public Vector2Int GetFarestNodePos(Vector2 _worldPos)
        {
            Vector2Int _calculatedPos = ClampNodePos(WorldToGrid(_worldPos));
            if (HasNode(_calculatedPos, out Node _node))
                return _calculatedPos;

            Vector2 _calculatedWorldPos = GridToWorld(_calculatedPos);
            int GetDistanceFromCalculatedPos(Node _other) => Mathf.RoundToInt(Vector2.Distance(_calculatedWorldPos, GridToWorld(_other.Pos)) * 10);

            Dictionary<Vector2Int, Node> _nodesByMinDistance = new Dictionary<Vector2Int, Node>();
            foreach(var _nodeSet in grid)
            {
                Node _tmpNode = _nodeSet.Value;
                int _distanceCost = GetDistanceFromCalculatedPos(_tmpNode);

                _nodesByMinDistance.TryAdd(_tmpNode.Pos, _tmpNode);
                _nodesByMinDistance[_tmpNode.Pos] = _distanceCost < GetDistanceFromCalculatedPos(_nodesByMinDistance[_tmpNode.Pos])
                    ? _tmpNode
                    : _nodesByMinDistance[_tmpNode.Pos];
            }
            
            //Using the shortest position between our current node and a walkable node
            int _connectionCount = 0;
            int _shortestDist = int.MaxValue;
            Node _nearestNode = _node;

            foreach (var _nodeSet in _nodesByMinDistance)
            {
                if (_nodeSet.Value.Connections.Length == 0)
                    continue;

                int _dist = GetDistanceFromCalculatedPos(_nodeSet.Value);
                if(_dist <= _shortestDist && _nodeSet.Value.Connections.Length >= _connectionCount)
                {
                    _connectionCount = _nodeSet.Value.Connections.Length;
                    _shortestDist = _dist;
                    _nearestNode = _nodeSet.Value;
                }
            }

            if(showDebug && _nearestNode != null)
            {
                Gizmos.color = Color.red;
                Utilities.Utilities.Tooling.DrawCircle(GridToWorld(_nearestNode.Pos), 10, 120);
            }

            return _nearestNode != null ? _nearestNode.Pos : _calculatedPos;
        }

        public Vector2Int GetFarestWalkableNodePos(Vector2 _worldPos, int _minHeuristicDistance = 0)
        {
            Vector2Int _calculatedPos = ClampNodePos(WorldToGrid(_worldPos));
            List<Node> _walkableNodes = new List<Node>(gridNodes);
            _walkableNodes.AddRange(gridNodes);
            for (int _i = _walkableNodes.Count - 1; _i >= 0; _i--)
            {
                if (ContainsGridKey(_walkableNodes[_i].Pos) == false)
                    continue;

                if (_walkableNodes[_i].Connections.Length == 0)
                    _walkableNodes.RemoveAt(_i);
            }

            //We're working with a farest node from the nearest node, not from the world position
            Node _farestNode = null;
            float _dist = 0f;
            for (int _i = _walkableNodes.Count - 1; _i >= 0; _i--)
                for (int _j = 0, _k = _walkableNodes[_i].Connections.Length; _j < _k; _j++)
                {
                    if (HasFoundPath(_calculatedPos, _walkableNodes[_i].Pos, out var _result) == false)
                        continue;

                    int _tmpDist = Pathfinding_GetDistance(GetNodeAt(_calculatedPos), _walkableNodes[_i].Connections[_j].NodeRef);
                    if (_tmpDist > _dist && _minHeuristicDistance <= _tmpDist)
                    {
                        _dist = _tmpDist;
                        _farestNode = _walkableNodes[_i];
                    }
                }

            return _farestNode?.Pos ?? Vector2Int.zero;
        }

        public Vector2Int ClampNodePos(Vector2Int _nodePos)
        {
            return new Vector2Int(Mathf.Clamp(_nodePos.x, 0, gridSize.x), Mathf.Clamp(_nodePos.y, 0, gridSize.y));
        }

        public bool HasNode(Vector2Int _gridPos, out Node _node)
        {
            _node = null;
            if (grid == null)
                return false;

            _gridPos = ClampNodePos(_gridPos);
            return grid.TryGetValue(_gridPos, out _node);
        }

        public Node GetNodeAt(Vector2Int _gridPos)
        {
            HasNode(_gridPos, out Node _node);
            return _node;
        }

        public Vector2 GetExitDirection(Node _exitNode)
        {
            var _ctrlBase = new RaycastHit2D[1];
            Vector2[] _directions = new Vector2[] { Vector2.right, Vector2.left, Vector2.up, Vector2.down };
            MinMaxRange[] _ranges = new MinMaxRange[] { new MinMaxRange(-45f, 45), new MinMaxRange(135f, 225f), new MinMaxRange(-45f + 90f, 45f + 90f), new MinMaxRange(-45f - 90f, 45f - 90f) };

            Vector2 _nodePos = GridToWorld(_exitNode.Pos);
            for(int _i = _directions.Length - 1; _i >= 0; _i--)
            {
                int _raycasts = Physics2D.RaycastNonAlloc(_nodePos, _directions[_i] * 100f, _ctrlBase, 100f, wallMask);
                Debug.DrawRay(_nodePos, _directions[_i] * 100f, Color.cyan, 0.5f);

                if (_raycasts > 0)
                {
                    float _dist = Vector2.Distance(_ctrlBase[0].point, _nodePos);

                    if(_dist < minRadiusToBeWalkable)
                        continue;

                    Debug.DrawRay(_ctrlBase[0].point, Vector2.left * 200f, Color.yellow, 5f);
                    return _ranges[_i].Range;
                }
            }

            return Vector2.zero;
        }
        #endregion

        #region GETTERS
        public RectTransform GetOrigin() { return origin; }
        public LayerMask GetWallMask() { return wallMask; }
        public float GetMinRadiusToBeWalkable() { return minRadiusToBeWalkable; }
        public Vector2 GetOffset() { return offset; }

        public Vector2Int GetGridSize() { return gridSize; }
        public Vector2 GetNodeSize() { return nodeSize; }

        public Dictionary<Vector2Int, Node> GetGrid() { return grid; }
        public Vector2Int[] GetGridKeys() { return gridKeys; }
        public bool ContainsGridKey(Vector2Int key) { return gridKeys.ContainsStruct(key, (t1, t2) => t1 == t2); }

        public Node[] GetGridNodes() { return gridNodes; }
        #endregion

        #region PATHFINDING
        public bool HasFoundPath(Vector2Int _startPos, Vector2Int _endPos, out List<Node> _result, Vector2Int? _extrapolation = null)
        {
            Vector2Int _formattedStartPos = ClampNodePos(_startPos);
            Vector2Int _formattedEndPos = ClampNodePos(_endPos);
            Vector2Int _formattedExtrapolation = _extrapolation == null ? Vector2Int.zero : ClampNodePos((Vector2Int)_extrapolation);

            _result = null;

            if (HasNode(_formattedStartPos, out Node _startNode) == false)
            {
                Node _tmpStartNode = GetNodeAt(ClampNodePos(WorldToGrid(GridToWorld(_formattedStartPos) + Vector2.one * 0.15f)));
                if(_tmpStartNode != null)
                    _startNode = _tmpStartNode;
                else
                {
                    _tmpStartNode = GetNodeAt(ClampNodePos(WorldToGrid(GridToWorld(_formattedStartPos) - Vector2.one * 0.15f)));
                    if (_tmpStartNode != null)
                        _startNode = _tmpStartNode;
                    else
                        Debug.LogWarning($"{_formattedStartPos} does not have any node in grid");
                }
            }


            if (HasNode(_formattedEndPos, out Node _endNode) == false)
                Debug.LogWarning($"{_formattedEndPos} does not have any node in grid");

            if (_startNode == null || _endNode == null)
                return false;

            Heap<Node> _openSet = new Heap<Node>(gridSize.x * gridSize.y);
            HashSet<Node> _closedSet = new HashSet<Node>();
            _openSet.Add(_startNode);

            while (_openSet.Count > 0)
            {
                Node currentNode = _openSet.RemoveFirst();
                _closedSet.Add(currentNode);

                if (currentNode == _endNode)
                {
                    _result = Pathfinding_RetracePath(_startNode, _endNode, _extrapolation == null ? null : GetNodeAt(_formattedExtrapolation));
                    return true;
                }

                foreach (Node neighbour in Pathfinding_GetNeighboringNodes(currentNode))
                {
                    if (_closedSet.Contains(neighbour)) 
                        continue;

                    int newCostToNeighbour = currentNode.GCost + Pathfinding_GetDistance(currentNode, neighbour);

                    if (newCostToNeighbour < neighbour.GCost || !_openSet.Contains(neighbour))
                    {
                        neighbour.GCost = newCostToNeighbour;
                        neighbour.HCost = Pathfinding_GetDistance(neighbour, _endNode);
                        neighbour.Parent = currentNode;

                        if (!_openSet.Contains(neighbour))
                        {
                            _openSet.Add(neighbour);
                        }
                    }
                }
            }

            return false;
        }

        List<Node> Pathfinding_RetracePath(Node _startNode, Node _endNode, Node _extrapolationNode)
        {
            List<Node> path = new List<Node>();

            //Extrapolation first
            if(_extrapolationNode != null)
            {
                path.Add(_extrapolationNode);
            }

            Node currentNode = _endNode;
            while (currentNode != _startNode)
            {
                path.Add(currentNode);
                currentNode = currentNode.Parent;
            }
            path.Reverse();

            if (_startNode != _endNode)
                path.Insert(0, _startNode);

            return path;
        }

        List<Node> Pathfinding_GetNeighboringNodes(Node _node)
        {
            List<Node> neighbours = new List<Node>();

            foreach (var _c in _node.Connections)
            {
                if (Pathfinding_IsValidNeighbor(_node, _c.NodeRef))
                    neighbours.Add(_c.NodeRef);
            }

            return neighbours;
        }

        bool Pathfinding_IsValidNeighbor(Node _currentNode, Node _neighborNode)
        {
            //Does not take X adjacent nodes because:
            //The player can move within Y axis
            //All pelican agents can't pass beetween some X nodes
            var _ternaryX = _currentNode.Pos.x - _neighborNode.Pos.x;
            if (Mathf.Abs(_ternaryX) == 1)
                return false;

            return true;
        }

        int Pathfinding_GetDistance(Node _nodeA, Node _nodeB)
        {
            int _dist = Mathf.RoundToInt(Vector2.Distance(GridToWorld(_nodeA.Pos), GridToWorld(_nodeB.Pos)) * 10);
            return _dist;
        }
        #endregion

#if UNITY_EDITOR
        private void OnDrawGizmos()
        {
            if (origin != null)
            {
                Gizmos.color = Color.yellow;
                Vector2 _nodeSize = GetNodeSize() * 0.85f;

                Vector2Int _gridSize = GetGridSize();
                Vector2Int _minGrid = new Vector2Int(0, 0);

                //Y size
                for(int _i = 0, _c = _gridSize.x + 2; _i < _c; _i++)
                    Gizmos.DrawCube(GridToWorld(new Vector2Int(_i, _minGrid.y - 1)), new Vector2(_nodeSize.x, _nodeSize.y));

                for (int _i = 0, _c = _gridSize.x + 2; _i < _c; _i++)
                    Gizmos.DrawCube(GridToWorld(new Vector2Int(_i, _gridSize.y + 1)), new Vector2(_nodeSize.x, _nodeSize.y));

                //X size
                for (int _i = 0, _c = _gridSize.y + 2; _i < _c; _i++)
                    Gizmos.DrawCube(GridToWorld(new Vector2Int(_minGrid.x - 1, _i)), new Vector2(_nodeSize.x, _nodeSize.y));

                for (int _i = 0, _c = _gridSize.y + 2; _i < _c; _i++)
                    Gizmos.DrawCube(GridToWorld(new Vector2Int(_gridSize.x + 1, _i)), new Vector2(_nodeSize.x, _nodeSize.y));
            }

            if (allExitPortals != null)
            {
                for (int _i = 0, _c = allExitPortals.Length; _i < _c; _i++)
                {
                    Vector2Int _gridPos = WorldToGrid(allExitPortals[_i].GetTransform().position);
                    Gizmos.color = Color.white;
                    Gizmos.DrawCube(GridToWorld(new Vector2Int(_gridPos.x + 1, _gridPos.y)), new Vector2(GetNodeSize().x, 5f));
                    Gizmos.DrawCube(GridToWorld(new Vector2Int(_gridPos.x - 1, _gridPos.y)), new Vector2(GetNodeSize().x, 5f));
                    Gizmos.DrawCube(GridToWorld(new Vector2Int(_gridPos.x, _gridPos.y + 1)), new Vector2(5f, GetNodeSize().y));
                    Gizmos.DrawCube(GridToWorld(new Vector2Int(_gridPos.x, _gridPos.y - 1)), new Vector2(5f, GetNodeSize().y));
                }
            }
        }
#endif
    }
}
