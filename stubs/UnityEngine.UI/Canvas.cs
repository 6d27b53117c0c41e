// Stand-in for Unity's UI core in UnityEngine: Canvas, CanvasGroup, CanvasRenderer and
// RectTransformUtility. Nothing is drawn; the canvas keeps its settings, sends willRenderCanvases
// at the end of each frame, and the utility maps screen points onto rectangles.
namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();
        public static event WillRenderCanvases willRenderCanvases;

        // The canvases are made ready for drawing at the end of each frame.
        static Canvas() { EngineLoop.FrameEnded += ForceUpdateCanvases; }

        private float m_ScaleFactor = 1f;
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get => isRootCanvas ? m_ScaleFactor : rootCanvas.scaleFactor; set => m_ScaleFactor = value; }

        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform.parent; t != null; t = t.parent)
                    if (t.GetComponent<Canvas>() != null) return false;
                return true;
            }
        }

        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform.parent; t != null; t = t.parent)
                {
                    Canvas c = t.GetComponent<Canvas>();
                    if (c != null) root = c;
                }
                return root;
            }
        }

        // The screen area the canvas covers.
        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);

        public static void ForceUpdateCanvases() { willRenderCanvases?.Invoke(); }

    }

    public sealed class CanvasGroup : Behaviour
    {
        private float m_Alpha = 1f;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }

        // Whether the groups on and above t let interaction (or raycasts) through.
        internal static bool Allows(Transform t, bool raycasts)
        {
            for (; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled) continue;
                    if (!(raycasts ? group.blocksRaycasts : group.interactable)) return false;
                    if (group.ignoreParentGroups) return true;
                }
            }
            return true;
        }
    }

    public sealed class CanvasRenderer : Component
    {
        private float m_Alpha = 1f;
        public bool cull { get; set; }
        public void SetAlpha(float alpha) { m_Alpha = alpha; }
        public float GetAlpha() => m_Alpha;
        /// <summary>
        /// Clear does nothing here because no geometry is kept, while Unity's clears the renderer's
        /// cached vertices.
        /// </summary>
        public void Clear() { }
    }

    public static class RectTransformUtility
    {
        // The point on the rectangle's plane under the screen point, seen from cam (straight on when cam is null).
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // The plane taken here always faces the screen at the rectangle's z, and the result is
            // always true. Unity instead intersects the ray with the rectangle's own, possibly
            // tilted, plane and gives false when the ray misses it.
            float z = rect.position.z;
            worldPoint = cam == null
                ? new Vector3(screenPoint.x, screenPoint.y, z)
                : cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z - cam.transform.position.z));
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out Vector3 world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint) => RectangleContainsScreenPoint(rect, screenPoint, null);

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
            => ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out Vector2 local) && rect.rect.Contains(local);

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);

        // The box around child's rectangle and those under it, in root's space.
        public static Bounds CalculateRelativeRectTransformBounds(Transform root, Transform child)
        {
            RectTransform[] rects = child.GetComponentsInChildren<RectTransform>(false);
            if (rects.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
            var corners = new Vector3[4];
            var min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            var max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
            foreach (RectTransform rect in rects)
            {
                rect.GetWorldCorners(corners);
                foreach (Vector3 corner in corners)
                {
                    Vector3 p = root.InverseTransformPoint(corner);
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
            }
            var bounds = new Bounds();
            bounds.SetMinMax(min, max);
            return bounds;
        }

        // Nothing is drawn, so no pixel snapping: the rectangle as it stands.
        public static Rect PixelAdjustRect(RectTransform rectTransform, Canvas canvas) => rectTransform.rect;
    }
}
