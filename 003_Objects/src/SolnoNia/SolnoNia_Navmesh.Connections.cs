using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SolnoNia
{
    /// <summary>
    /// The navmesh's links between cells, made from each cell's walkable sides once the grid is
    /// built, and its walkable cells by position.
    /// </summary>
    public partial class SolnoNia_Navmesh
    {
        private void Start() => LinkNodes();

        /// <summary>Each cell leads to the neighbour on every side it can be left by.</summary>
        public void LinkNodes()
        {
            if (grid == null) return;
            foreach (Node _node in grid.Values)
            {
                List<NodeConnection> _connections = new List<NodeConnection>();
                AddConnection(_connections, _node, _node.IsLeftWalkable, EDirection.Left);
                AddConnection(_connections, _node, _node.IsUpWalkable, EDirection.Up);
                AddConnection(_connections, _node, _node.IsRightWalkable, EDirection.Right);
                AddConnection(_connections, _node, _node.IsDownWalkable, EDirection.Down);
                _node.Connections = _connections.ToArray();
            }
        }

        /// <summary>The walkable cells by grid position.</summary>
        public Dictionary<Vector2Int, Node> GetNavmeshQueuePerGridPosition() =>
            grid == null ? new Dictionary<Vector2Int, Node>() : grid.Where(_pair => _pair.Value.IsWalkable).ToDictionary(_pair => _pair.Key, _pair => _pair.Value);

        private void AddConnection(List<NodeConnection> _connections, Node _node, bool _walkable, EDirection _direction)
        {
            if (_walkable && grid.TryGetValue(_node.GridPos + Helpers.GetDirectionVectorInt(_direction), out Node _neighbour) && _neighbour.IsWalkable)
                _connections.Add(new NodeConnection(_neighbour, _direction));
        }
    }
}
