using System;
using System.Collections.Generic;
using UnityEngine;

namespace SolnoNia
{
    /// <summary>
    /// A grid cell as the pathfinding reads it: its position, the cells it leads to, and its
    /// order in the open set (lowest total cost first).
    /// </summary>
    public partial class Node : IComparable<Node>
    {
        private NodeConnection[] connections = new NodeConnection[0];

        public Vector2Int Pos => gridPosition;

        /// <summary>The walkable cells reachable from this one.</summary>
        public NodeConnection[] Connections { get => connections; set => connections = value ?? new NodeConnection[0]; }

        public int CompareTo(Node _other)
        {
            int _compare = FCost.CompareTo(_other.FCost);
            return _compare != 0 ? _compare : HCost.CompareTo(_other.HCost);
        }
    }

    /// <summary>A way from one cell to a neighbouring one.</summary>
    public struct NodeConnection
    {
        public Node NodeRef;
        public EDirection Direction;

        public NodeConnection(Node _nodeRef, EDirection _direction)
        {
            NodeRef = _nodeRef;
            Direction = _direction;
        }
    }

    public partial struct RectPadding
    {
        public float Top { get => top; set => top = value; }
        public float Bottom { get => bottom; set => bottom = value; }
        public float Right { get => right; set => right = value; }
        public float Left { get => left; set => left = value; }

        /// <summary>The shift the top and left padding give a rect: left inwards, top upwards.</summary>
        public Vector2 TopLeftOffset => new Vector2(-left, top);
    }

    public partial struct SpawnConfiguration
    {
        /// <summary>The cell the tutorial's player has to reach.</summary>
        public Vector2Int nextTutoPos;

        /// <summary>The enemies' colour for this spawn, as an HTML colour ("#RRGGBB" or a name).</summary>
        public string coloredAISpawn;

        public Color AIColor => ColorUtility.TryParseHtmlString(coloredAISpawn, out Color _color) ? _color : Color.white;
    }

    /// <summary>
    /// A binary min-heap: the smallest item (by its comparer) comes out first; the pathfinding's
    /// open set.
    /// </summary>
    public class Heap<T>
    {
        private readonly List<T> items;
        private readonly IComparer<T> comparer = Comparer<T>.Default;

        public Heap(int _capacity) => items = new List<T>(Mathf.Max(0, _capacity));

        public int Count => items.Count;

        public bool Contains(T _item) => items.Contains(_item);

        public void Add(T _item)
        {
            items.Add(_item);
            int _i = items.Count - 1;
            while (_i > 0)
            {
                int _parent = (_i - 1) / 2;
                if (comparer.Compare(items[_i], items[_parent]) >= 0) break;
                (items[_i], items[_parent]) = (items[_parent], items[_i]);
                _i = _parent;
            }
        }

        public T RemoveFirst()
        {
            T _first = items[0];
            items[0] = items[items.Count - 1];
            items.RemoveAt(items.Count - 1);
            int _i = 0;
            while (true)
            {
                int _left = _i * 2 + 1, _right = _left + 1, _smallest = _i;
                if (_left < items.Count && comparer.Compare(items[_left], items[_smallest]) < 0) _smallest = _left;
                if (_right < items.Count && comparer.Compare(items[_right], items[_smallest]) < 0) _smallest = _right;
                if (_smallest == _i) break;
                (items[_i], items[_smallest]) = (items[_smallest], items[_i]);
                _i = _smallest;
            }
            return _first;
        }
    }
}
