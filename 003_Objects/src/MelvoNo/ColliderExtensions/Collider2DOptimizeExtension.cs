using System;
using System.Collections.Generic;

using UnityEngine;

namespace MelvoNo.ColliderExtensions
{
    public static class Collider2DOptimizeExtension
    {
        /// <summary>
        /// Douglas-Peucker simplification. The end points are always kept, and so is any point
        /// farther from its chord than _tolerance. A null list or one with fewer than 3 points is
        /// returned as is, not copied.
        /// </summary>
        public static List<Vector2> DouglasPeuckerReduction(in List<Vector2> _points, double _tolerance)
        {
            if (_points == null || (_points != null && _points.Count < 3)) return _points;
            int _firstPoint = 0;

            int _lastPoint = _points.Count - 1;
            List<int> _pointIndexsToKeep = new List<int>();

            //Add the first and last index to the keepers
            _pointIndexsToKeep.Add(_firstPoint);
            // The original last index is kept even when the loop below moves the chord end back
            // past duplicates of the first point. A closed path therefore keeps its closing point,
            // and the moved chord end (the path's last corner) is kept too.
            _pointIndexsToKeep.Add(_lastPoint);

            //The first and the last point cannot be the same
            while (_points[_firstPoint].Equals(_points[_lastPoint])) --_lastPoint;
            if (!_pointIndexsToKeep.Contains(_lastPoint)) _pointIndexsToKeep.Add(_lastPoint);

            // The chord ends must differ, because PerpendicularDistance divides by the chord
            // length.
            DouglasPeuckerReductionRecursive(_points, _firstPoint, _lastPoint, _tolerance, ref _pointIndexsToKeep);

            List<Vector2> _returnPoints = new List<Vector2>();
            // The recursion adds indices out of order, and sorting restores the original path
            // order.
            _pointIndexsToKeep.Sort();
            for(int i = 0; i < _pointIndexsToKeep.Count; ++i) _returnPoints.Add(_points[_pointIndexsToKeep[i]]);

            return _returnPoints;
        }

        /// <summary>
        /// Vector3 overload. PerpendicularDistance takes Vector2, so z is dropped and only x and y
        /// decide what is kept.
        /// </summary>
        public static Vector3[] DouglasPeuckerReduction(Vector3[] _points, double _tolerance)
        {
            if (_points == null || (_points != null && _points.Length < 3)) return _points;
            int _firstPoint = 0;

            int _lastPoint = _points.Length - 1;
            List<int> _pointIndexsToKeep = new List<int>();

            //Add the first and last index to the keepers
            _pointIndexsToKeep.Add(_firstPoint);
            _pointIndexsToKeep.Add(_lastPoint);

            //The first and the last point cannot be the same
            while (_points[_firstPoint].Equals(_points[_lastPoint])) --_lastPoint;
            if (!_pointIndexsToKeep.Contains(_lastPoint)) _pointIndexsToKeep.Add(_lastPoint);

            DouglasPeuckerReductionRecursive(_points, _firstPoint, _lastPoint, _tolerance, ref _pointIndexsToKeep);

            List<Vector3> _returnPoints = new List<Vector3>();
            _pointIndexsToKeep.Sort();
            for (int i = 0; i < _pointIndexsToKeep.Count; ++i) _returnPoints.Add(_points[_pointIndexsToKeep[i]]);

            return _returnPoints.ToArray();
        }

        private static void DouglasPeuckerReductionRecursive(Vector3[] _points, int _firstPoint, int _lastPoint, double _tolerance, ref List<int> _pointIndexsToKeep)
        {
            double _maxDistance = 0;
            int _indexFarthest = 0;

            // The chord start lies on the chord, so its distance is zero and never wins.
            // _indexFarthest stays 0 when no point lies off the chord, and the check below then
            // ends the recursion.
            for (int i = _firstPoint; i < _lastPoint; ++i)
            {
                double _distance = PerpendicularDistance(_points[_firstPoint], _points[_lastPoint], _points[i]);
                if (_distance > _maxDistance)
                {
                    _maxDistance = _distance;
                    _indexFarthest = i;
                }
            }

            if (_maxDistance > _tolerance && _indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                if(_pointIndexsToKeep.Contains(_indexFarthest) == false) _pointIndexsToKeep.Add(_indexFarthest);

                // Both halves share the farthest point as an end, so every kept point splits the
                // range.
                DouglasPeuckerReductionRecursive(_points, _firstPoint, _indexFarthest, _tolerance, ref _pointIndexsToKeep);
                DouglasPeuckerReductionRecursive(_points, _indexFarthest, _lastPoint, _tolerance, ref _pointIndexsToKeep);
            }
        }

        private static void DouglasPeuckerReductionRecursive<TList>(TList _points, int _firstPoint, int _lastPoint, double _tolerance, ref List<int> _pointIndexsToKeep) where TList : IList<Vector2>
        {
            double _maxDistance = 0;
            int _indexFarthest = 0;

            // Same scan as the array version, generic so a List can be passed without copying it
            // to an array.
            for (int i = _firstPoint; i < _lastPoint; ++i)
            {
                double _distance = PerpendicularDistance(_points[_firstPoint], _points[_lastPoint], _points[i]);
                if (_distance > _maxDistance)
                {
                    _maxDistance = _distance;
                    _indexFarthest = i;
                }
            }

            if (_maxDistance > _tolerance && _indexFarthest != 0)
            {
                //Add the largest point that exceeds the tolerance
                if (_pointIndexsToKeep.Contains(_indexFarthest) == false) _pointIndexsToKeep.Add(_indexFarthest);

                DouglasPeuckerReductionRecursive(_points, _firstPoint, _indexFarthest, _tolerance, ref _pointIndexsToKeep);
                DouglasPeuckerReductionRecursive(_points, _indexFarthest, _lastPoint, _tolerance, ref _pointIndexsToKeep);
            }
        }

        /// <summary>
        /// Height of the triangle A, B, P over base AB, found as twice the area over the base.
        /// A(0,0), B(4,0), P(1,3) gives area 6, base 4, height 3. When A equals B the base is zero
        /// and the double division gives infinity or NaN instead of throwing.
        /// </summary>
        public static double PerpendicularDistance(Vector2 _pointA, Vector2 _pointB, Vector2 _point)
        {
            //Area = |(1/2)(x1(y2 − y3) + x2(y3 − y1) + x3(y1-y2))|   *Area of triangle
            //Base = v((x1-x2)²+(y1-y2)²)                             *Base of Triangle*
            //Area = .5*Base*H                                        *Solve for height
            //Height = Area/.5/Base

            double _area = Math.Abs(.5 * (_pointA.x * (_pointB.y - _point.y) + _pointB.x * (_point.y - _pointA.y) + _point.x * (_pointA.y - _pointB.y)));
            // Mathf.Sqrt works in float, so the base has float precision even though the result is
            // double.
            double _bottom = Mathf.Sqrt((_pointA.x - _pointB.x) * (_pointA.x - _pointB.x) + (_pointA.y - _pointB.y) * (_pointA.y - _pointB.y));
            return _area / _bottom * 2.0;
        }
    }
}
