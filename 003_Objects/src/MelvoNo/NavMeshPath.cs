using System.Collections.Generic;
using UnityEngine;

namespace MelvoNo
{
    /// <summary>A route between two points as a list of coordinates, start first.</summary>
    public class NavMeshPath
    {
        /// <summary>A route point on the ground plane: the map's x and y are its x and z.</summary>
        public struct Coord
        {
            public Vector3 normal;
        }

        private readonly List<Coord> coords = new List<Coord>();

        /// <summary>The straight route from start to end.</summary>
        public NavMeshPath Calculate(Vector2 start, Vector2 end)
        {
            coords.Clear();
            coords.Add(new Coord { normal = new Vector3(start.x, 0f, start.y) });
            coords.Add(new Coord { normal = new Vector3(end.x, 0f, end.y) });
            return this;
        }

        public List<Coord> CloneCoords() => new List<Coord>(coords);
    }
}
