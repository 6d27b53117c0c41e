using UnityEngine;

namespace MelvoNo.Rails
{
    /// <summary>
    /// A rail as enemies travel it: how it cycles, how long one run takes, and the placed points
    /// its spawn positions are read from.
    /// </summary>
    public partial class Rail
    {
        /// <summary>What happens at the rail's end: wrap back to the start.</summary>
        public ERailCycling cycling = ERailCycling.Wrap;

        /// <summary>Seconds for one run from start to end.</summary>
        public float duration = 1f;

        /// <summary>Whether an agent turns back at the ends instead of wrapping.</summary>
        public bool pingpong;

        /// <summary>The rail's points as placed in the scene, start first.</summary>
        public Transform[] Positions = new Transform[0];

        /// <summary>A 0..1 progress as a fractional index into Positions.</summary>
        public float EvaluateRailIndex(float _progress) => Mathf.Clamp01(_progress) * Mathf.Max(0, Positions.Length - 1);

        /// <summary>The fraction between the two points around a fractional index.</summary>
        public float EvaluateProgress(float _railIndex) => _railIndex - Mathf.Floor(_railIndex);

        /// <summary>The index of the point nearest a position.</summary>
        public float Progress(Vector3 _position)
        {
            int _nearest = 0;
            for (int i = 1; i < Positions.Length; i++)
            {
                if ((Positions[i].position - _position).sqrMagnitude < (Positions[_nearest].position - _position).sqrMagnitude)
                    _nearest = i;
            }
            return _nearest;
        }

        /// <summary>The index of the last point.</summary>
        public float MaxProgress() => Mathf.Max(0, Positions.Length - 1);
    }
}
