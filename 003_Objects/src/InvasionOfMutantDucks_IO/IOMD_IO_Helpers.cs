using System.Linq;
using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>Transform and position helpers the agents share.</summary>
    public static class _common
    {
        /// <summary>Moves a child under a parent and resets it to the parent's origin.</summary>
        public static void RearrangeTransform(Transform _child, Transform _parent)
        {
            _child.SetParent(_parent, false);
            _child.localPosition = Vector3.zero;
            _child.localRotation = Quaternion.identity;
            _child.localScale = Vector3.one;
        }

        /// <summary>A 2D position as a 3D one on the z = 0 plane.</summary>
        public static Vector3 GetPosition2D3(Vector2 _position) => new Vector3(_position.x, _position.y, 0f);
    }

    /// <summary>The game's log, through the engine's.</summary>
    public static class Zentatec_DebugManager
    {
        public static void LogError(string _message) => Debug.LogError(_message);

        public static void LogWarning(string _message) => Debug.LogWarning(_message);
    }

    public static class MathC
    {
        /// <summary>
        /// A weighted random pick: the index of one weight, drawn in proportion to it. All weights
        /// zero or less pick index 0.
        /// </summary>
        public static int ProbabilityChoice(int[] _weights)
        {
            int _total = _weights.Where(_w => _w > 0).Sum();
            if (_total <= 0) return 0;

            int _roll = Random.Range(0, _total);
            for (int i = 0; i < _weights.Length; i++)
            {
                if (_weights[i] <= 0) continue;
                if (_roll < _weights[i]) return i;
                _roll -= _weights[i];
            }
            return _weights.Length - 1;
        }
    }

    /// <summary>Debug drawing of the hit checks, as lines in the scene view.</summary>
    public static class Draw
    {
        public static void RectangleAt(Vector2 _min, Vector2 _max)
        {
            Vector2 _topLeft = new Vector2(_min.x, _max.y);
            Vector2 _bottomRight = new Vector2(_max.x, _min.y);
            Debug.DrawLine(_min, _topLeft, Color.red);
            Debug.DrawLine(_topLeft, _max, Color.red);
            Debug.DrawLine(_max, _bottomRight, Color.red);
            Debug.DrawLine(_bottomRight, _min, Color.red);
        }
    }

    /// <summary>The game's design constants.</summary>
    public static class DA_SD
    {
        /// <summary>Distance between two hit checks of a moving projectile.</summary>
        public const float FIRE_HIT_CHECK_OFFSET = 0.1f;
    }
}
