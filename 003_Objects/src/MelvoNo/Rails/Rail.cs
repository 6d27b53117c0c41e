/*
 * Describes a path of chained cubic Bezier segments and answers position, nearest-point, length
 * and bounds queries on it. Points run anchor, control, control, anchor, each segment starting at
 * every third point with its end anchor read through LoopIndex, so a count that is a multiple of
 * three wraps back to point 0. Progress from 0 to 1 is shared equally among segments, not by their
 * length, and queries work in XY only.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MelvoNo.Rails
{
    [System.Serializable]
    public partial class Rail
    {
        #region Attributes

        [SerializeField] private List<Vector3> points;
        [SerializeField] private bool isClosed = false;
        [SerializeField] private bool autoSetControlPoints = false;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// LoopIndex wraps the index, so -1 reads the last point; indices below -Count still fall
        /// outside the list.
        /// </summary>
        public Vector3 this[int _i] => points[LoopIndex(_i)];
        public Vector3 this[int _i, Vector3 _offset] => this[_i] + _offset;

        #endregion Properties

        #region Functions

        /// <summary>
        /// Builds one segment: with scale 2 at the origin the points are (-2,0), (-1,1), (1,-1),
        /// (2,0), an S bending up then down.
        /// </summary>
        public Rail(Vector3 _center, float _scale)
        {
            points = new List<Vector3>()
            {
                _center + Vector3.left * _scale,
                _center + (Vector3.left + Vector3.up) * 0.5f * _scale,
                _center + (Vector3.right + Vector3.down) * 0.5f * _scale,
                _center + Vector3.right * _scale
            };
        }

        public RailBox ComputeAndGetBox(int _iterations = 10)
        {
            // Takes _iterations evenly spaced samples per segment plus the start; the box fits
            // only these samples, so a bulge between them can stick out. With no segments every
            // sample is point 0 and the box has zero size.
            int _samples = Mathf.Max(1, _iterations * GetNumSegments());
            Vector2 _min = GetPosition(0f);
            Vector2 _max = _min;

            for (int i = 1; i <= _samples; ++i)
            {
                Vector2 _position = GetPosition((float)i / _samples);
                _min = Vector2.Min(_min, _position);
                _max = Vector2.Max(_max, _position);
            }

            return new RailBox(_min.x, _min.y, _max.x - _min.x, _max.y - _min.y);
        }

        public Vector2 GetPosition(float _progress)
        {
            int _numSegments = GetNumSegments();
            if (_numSegments <= 0)
            {
                return points.Count > 0 ? (Vector2)points[0] : Vector2.zero;
            }

            // With three segments, progress 0.5 scales to 1.5, giving segment 1 at t 0.5; progress
            // 1 scales to 3, which is held to segment 2 at t 1, its end anchor.
            float _scaled = Mathf.Clamp01(_progress) * _numSegments;
            int _segment = Mathf.Min(Mathf.FloorToInt(_scaled), _numSegments - 1);
            float _t = _scaled - _segment;
            float _u = 1f - _t;

            Vector2[] _points = GetPointsInSegment(_segment);
            return _u * _u * _u * _points[0]
                 + 3f * _u * _u * _t * _points[1]
                 + 3f * _u * _t * _t * _points[2]
                 + _t * _t * _t * _points[3];
        }

        public float GetNearestProgress(Vector2 _position, int _iterations = 10)
        {
            int _samples = Mathf.Max(1, _iterations * GetNumSegments());
            float _nearestProgress = 0f;
            float _nearestDistance = float.MaxValue;

            // Checks _samples + 1 evenly spaced progresses; squared distance keeps the same order
            // without a square root, and the strict test keeps the earliest of tied samples, so
            // the answer is only as fine as 1/_samples.
            for (int i = 0; i <= _samples; ++i)
            {
                float _progress = (float)i / _samples;
                float _distance = (GetPosition(_progress) - _position).sqrMagnitude;
                if (_distance < _nearestDistance)
                {
                    _nearestDistance = _distance;
                    _nearestProgress = _progress;
                }
            }

            return _nearestProgress;
        }

        public Vector2 GetNearestPoint(Vector2 _position)
        {
            return GetPosition(GetNearestProgress(_position));
        }

        public float EstimatedLength()
        {
            float _length = 0f;
            for (int i = 0; i < GetNumSegments(); ++i)
            {
                _length += EstimateCurveLength(i);
            }

            return _length;
        }

        private float EstimateCurveLength(int _segmentIndex)
        {
            Vector2[] _points = GetPointsInSegment(_segmentIndex);
            float _controlNetLength = Vector2.Distance(_points[0], _points[1]) + Vector2.Distance(_points[1], _points[2]) + Vector2.Distance(_points[2], _points[3]);
            float _chordLength = Vector2.Distance(_points[0], _points[3]);
            // Averages the chord, never longer than the curve, with the control polygon, never
            // shorter: evenly spaced points on a straight line give 3 and 3, so 3.
            return (_chordLength + _controlNetLength) * 0.5f;
        }

        /// <summary>
        /// Get control points for segment
        /// </summary>
        /// <param name="_i">Segment index</param>
        /// <returns>
        /// Index 0: Anchor start
        /// Index 1: Control start
        /// Index 2: Control end
        /// Index 3: Anchor end
        /// </returns>
        public Vector2[] GetPointsInSegment(int _i)
        {
            // Only the end anchor is wrapped; with six points segment 1 reads points 3, 4, 5 and
            // then 0.
            return new Vector2[]
            {
                points[_i * 3],
                points[_i * 3 + 1],
                points[_i * 3 + 2],
                points[LoopIndex(_i * 3 + 3)]
            };
        }

        /// <summary>
        /// Integer division: 4 points give 1 segment, 6 give 2 with the last closing on point 0,
        /// and 7 give 2.
        /// </summary>
        public int GetNumSegments() => points.Count / 3;

        public int GetNumPoints() => points.Count;

        public bool IsClosed() => isClosed;

        private int LoopIndex(int _i)
        {
            return (_i + points.Count) % points.Count;
        }

        #endregion Functions
    }

    /// <summary>
    /// Axis-aligned rectangle with x, y as its minimum corner; Contains includes every edge and
    /// Clamp moves a point to the nearest point inside.
    /// </summary>
    public struct RailBox
    {
        #region Attributes

        public float x, y, width, height;

        #endregion Attributes

        #region Constructors

        public RailBox(float _x, float _y, float _width, float _height)
        {
            x = _x;
            y = _y;
            width = _width;
            height = _height;
        }

        #endregion Constructors

        #region Properties

        public Vector2 Min => new Vector2(x, y);

        public Vector2 Max => new Vector2(x + width, y + height);

        #endregion Properties

        #region Functions

        public static RailBox Default()
        {
            return new RailBox(0f, 0f, 0f, 0f);
        }

        public bool Contains(Vector2 _point)
        {
            return x <= _point.x && _point.x <= (x + width) &&
                   y <= _point.y && _point.y <= (y + height);
        }

        public Vector2 Clamp(Vector2 _point)
        {
            return new Vector2()
            {
                x = Mathf.Clamp(_point.x, x, x + width),
                y = Mathf.Clamp(_point.y, y, y + height),
            };
        }

        #endregion Functions
    }
}
