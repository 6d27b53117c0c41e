// Stand-in for Unity's UnityEngine.UI canvas parts: GraphicRaycaster finds the graphics under a
// screen point, CanvasScaler sets the canvas scale from the screen size, Mask and RectMask2D keep
// their settings (nothing is clipped, since nothing is drawn).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : BaseRaycaster
    {
        private Canvas canvas => GetComponent<Canvas>();

        public override int sortOrderPriority => canvas != null && canvas.renderMode == RenderMode.ScreenSpaceOverlay ? canvas.sortingOrder : base.sortOrderPriority;

        public override Camera eventCamera
        {
            get
            {
                Canvas c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null)) return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        // Every raycast target of this canvas under the pointer; later siblings lie on top (greater depth).
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Canvas c = canvas;
            if (c == null) return;
            Camera cam = eventCamera;
            Graphic[] graphics = GetComponentsInChildren<Graphic>();
            for (int i = 0; i < graphics.Length; i++)
            {
                Graphic graphic = graphics[i];
                if (!graphic.raycastTarget || graphic.GetComponentInParent<Canvas>() != c || !graphic.Raycast(eventData.position, cam)) continue;
                // depth is the graphic's place in the GetComponentsInChildren order, whereas Unity
                // uses the canvas renderer's absolute draw depth and appends the hits sorted
                // topmost first.
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = graphic.gameObject, module = this, depth = i, index = resultAppendList.Count,
                    sortingLayer = 0, sortingOrder = c.sortingOrder, screenPosition = eventData.position,
                    worldPosition = graphic.rectTransform.position,
                    distance = cam == null ? 0f : Vector3.Distance(cam.transform.position, graphic.rectTransform.position),
                });
            }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        [SerializeField] private ScaleMode m_UiScaleMode;
        [SerializeField] private ScreenMatchMode m_ScreenMatchMode;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }

        protected virtual void Update() { Handle(); }

        protected virtual void Handle()
        {
            Canvas canvas = GetComponent<Canvas>();
            if (canvas == null || !canvas.isRootCanvas) return;
            canvas.referencePixelsPerUnit = referencePixelsPerUnit;
            // ConstantPhysicalSize falls back to the fixed scaleFactor here, whereas Unity derives
            // that mode's scale from the screen's DPI.
            canvas.scaleFactor = m_UiScaleMode == ScaleMode.ScaleWithScreenSize ? ScreenSizeScale() : scaleFactor;
        }

        // The reference resolution fitted to the screen: width and height matched on a log scale, or the screen expanded or shrunk to it.
        private float ScreenSizeScale()
        {
            float w = Screen.width / referenceResolution.x, h = Screen.height / referenceResolution.y;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand: return Mathf.Min(w, h);
                case ScreenMatchMode.Shrink: return Mathf.Max(w, h);
                default:
                    float log = Mathf.Lerp(Mathf.Log(w, 2f), Mathf.Log(h, 2f), matchWidthOrHeight);
                    return Mathf.Pow(2f, log);
            }
        }
    }

    public class Mask : UIBehaviour
    {
        private RectTransform m_RectTransform;
        public RectTransform rectTransform => m_RectTransform ??= GetComponent<RectTransform>();
        public bool showMaskGraphic { get; set; } = true;
        public Graphic graphic => GetComponent<Graphic>();
    }

    public class RectMask2D : UIBehaviour
    {
        private RectTransform m_RectTransform;
        public RectTransform rectTransform => m_RectTransform ??= GetComponent<RectTransform>();
        public Vector4 padding { get; set; }
        public Vector2Int softness { get; set; }
        /// <summary>
        /// This is the mask's local rect, whereas Unity's canvasRect gives the rectangle in the
        /// canvas's space.
        /// </summary>
        public Rect canvasRect => rectTransform.rect;
    }
}
