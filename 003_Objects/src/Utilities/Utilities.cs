using UnityEngine;

namespace Utilities
{
    /// <summary>
    /// Small shared helpers: float comparison, random choice, the main camera.
    /// </summary>
    public static partial class Utilities
    {
        /// <summary>The result a server response's text carries: its "result" value when it has one, else the text itself ("" for none).</summary>
        public static string ParseResponse(string response)
        {
            if (string.IsNullOrEmpty(response)) return string.Empty;
            const string key = "\"result\":\"";
            int start = response.IndexOf(key, System.StringComparison.Ordinal);
            if (start < 0) return response.Trim();
            start += key.Length;
            int end = response.IndexOf('"', start);
            return end < 0 ? response.Substring(start) : response.Substring(start, end - start);
        }

        public static bool Approximately(float _a, float _b) => Mathf.Approximately(_a, _b);

        /// <summary>One element picked at random.</summary>
        public static T Choose<T>(params T[] _items) => _items[Random.Range(0, _items.Length)];

        /// <summary>The main camera; the game's cameras are orthographic.</summary>
        public static Camera GetOrthoCameraMain() => Camera.main;

        /// <summary>The pointer in the units of the scene's canvas (its local position).</summary>
        public static Vector2 CanvasPosition
        {
            get
            {
                Canvas canvas = Object.FindObjectOfType<Canvas>();
                if (canvas == null) return Input.mousePosition;
                RectTransformUtility.ScreenPointToLocalPointInRectangle((RectTransform)canvas.transform, Input.mousePosition, null, out Vector2 local);
                return local;
            }
        }

        /// <summary>An instance of the prefab under the parent, at the pointer shifted by the offset given.</summary>
        public static GameObject PoolAndWarpToMouseDrag(GameObject prefab, Transform parent, float offsetX, float offsetY)
        {
            GameObject instance = Object.Instantiate(prefab, parent);
            instance.transform.position = Input.mousePosition + new Vector3(offsetX, offsetY, 0f);
            instance.SetActive(true);
            return instance;
        }

        /// <summary>Debug drawing for the scene view.</summary>
        public static class Tooling
        {
            /// <summary>A circle as a ring of line segments.</summary>
            public static void DrawCircle(Vector2 _center, float _radius, int _segments)
            {
                for (int i = 0; i < _segments; i++)
                {
                    float _a = i * 2f * Mathf.PI / _segments, _b = (i + 1) * 2f * Mathf.PI / _segments;
                    Debug.DrawLine(_center + new Vector2(Mathf.Cos(_a), Mathf.Sin(_a)) * _radius, _center + new Vector2(Mathf.Cos(_b), Mathf.Sin(_b)) * _radius, Gizmos.color);
                }
            }
        }
    }
}
