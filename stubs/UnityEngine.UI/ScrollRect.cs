// Stand-in for Unity's UnityEngine.UI ScrollRect: the normalized position is worked out from where
// the content stands against the viewport, and setting it moves the content.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// There are no drag or scroll handlers and no per-frame update, so the wheel, drags, inertia
    /// and elastic return do nothing here, and velocity never moves the content.
    /// </summary>
    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport, Hidden }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public MovementType movementType { get; set; } = MovementType.Elastic;
        public float scrollSensitivity { get; set; } = 1f;
        public ScrollbarVisibility horizontalScrollbarVisibility { get; set; }
        public float horizontalScrollbarSpacing { get; set; }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public Scrollbar horizontalScrollbar
        {
            get => m_HorizontalScrollbar;
            set => SwapScrollbar(ref m_HorizontalScrollbar, value, SetHorizontalNormalizedPosition);
        }

        public Scrollbar verticalScrollbar
        {
            get => m_VerticalScrollbar;
            set => SwapScrollbar(ref m_VerticalScrollbar, value, SetVerticalNormalizedPosition);
        }

        private void SwapScrollbar(ref Scrollbar field, Scrollbar value, UnityAction<float> listener)
        {
            if (field != null) field.onValueChanged.RemoveListener(listener);
            field = value;
            if (field != null && isActiveAndEnabled) field.onValueChanged.AddListener(listener);
        }

        protected RectTransform viewRect => m_Viewport != null ? m_Viewport : (RectTransform)transform;

        public Vector2 normalizedPosition
        {
            get => new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        public float horizontalNormalizedPosition { get => GetNormalizedPosition(0); set => SetNormalizedPosition(value, 0); }
        public float verticalNormalizedPosition { get => GetNormalizedPosition(1); set => SetNormalizedPosition(value, 1); }

        private void SetHorizontalNormalizedPosition(float value) { SetNormalizedPosition(value, 0); }
        private void SetVerticalNormalizedPosition(float value) { SetNormalizedPosition(value, 1); }

        // The content's rectangle in the viewport's space (min and max per axis).
        private void ContentBounds(out Vector2 min, out Vector2 max)
        {
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            min = new Vector2(float.MaxValue, float.MaxValue);
            max = new Vector2(float.MinValue, float.MinValue);
            foreach (Vector3 corner in corners)
            {
                Vector3 p = viewRect.InverseTransformPoint(corner);
                min = Vector2.Min(min, p);
                max = Vector2.Max(max, p);
            }
        }

        private float GetNormalizedPosition(int axis)
        {
            if (m_Content == null) return 0f;
            ContentBounds(out Vector2 contentMin, out Vector2 contentMax);
            Rect view = viewRect.rect;
            float viewMin = axis == 0 ? view.xMin : view.yMin, viewSize = axis == 0 ? view.width : view.height;
            float cMin = axis == 0 ? contentMin.x : contentMin.y, cSize = axis == 0 ? contentMax.x - contentMin.x : contentMax.y - contentMin.y;
            if (cSize <= viewSize) return viewMin > cMin ? 1f : 0f;
            return (viewMin - cMin) / (cSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            ContentBounds(out Vector2 contentMin, out Vector2 contentMax);
            Rect view = viewRect.rect;
            float viewMin = axis == 0 ? view.xMin : view.yMin, viewSize = axis == 0 ? view.width : view.height;
            float cMin = axis == 0 ? contentMin.x : contentMin.y, cSize = axis == 0 ? contentMax.x - contentMin.x : contentMax.y - contentMin.y;
            float hiddenLength = cSize - viewSize;
            float newMin = viewMin - value * hiddenLength;
            Vector2 anchored = m_Content.anchoredPosition;
            float offset = newMin - cMin;
            if (Mathf.Abs(offset) < 0.01f) return;
            if (axis == 0) anchored.x += offset; else anchored.y += offset;
            m_Content.anchoredPosition = anchored;
            velocity = axis == 0 ? new Vector2(0f, velocity.y) : new Vector2(velocity.x, 0f);
            Scrollbar bar = axis == 0 ? m_HorizontalScrollbar : m_VerticalScrollbar;
            // The scrollbar and onValueChanged are updated at once on each set here, whereas Unity
            // updates both in LateUpdate, once per frame in which the content moved.
            if (bar != null) bar.SetValueWithoutNotify(value);
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        public virtual void StopMovement() { velocity = Vector2.zero; }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.AddListener(SetHorizontalNormalizedPosition);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.AddListener(SetVerticalNormalizedPosition);
        }

        protected override void OnDisable()
        {
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.onValueChanged.RemoveListener(SetHorizontalNormalizedPosition);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.onValueChanged.RemoveListener(SetVerticalNormalizedPosition);
            velocity = Vector2.zero;
            base.OnDisable();
        }
    }
}
