// Stand-in for Unity's UnityEngine.UI value controls: Slider and Scrollbar keep their value in range
// and tell their listeners when it changes; a slider pressed or dragged takes the value under the pointer.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_FillRect;
        [SerializeField] private float m_MinValue;
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private bool m_WholeNumbers;
        [SerializeField] protected float m_Value;
        [SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

        public RectTransform fillRect { get => m_FillRect; set => m_FillRect = value; }
        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
        public virtual float value { get => m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }
        public SliderEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float normalizedValue
        {
            get => Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value);
            set => this.value = Mathf.Lerp(minValue, maxValue, value);
        }

        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            base.OnPointerDown(eventData);
            UpdateDrag(eventData);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (MayDrag(eventData)) UpdateDrag(eventData);
        }

        /// <summary>
        /// Unity's Slider sets eventData.useDragThreshold to false here, so dragging starts at
        /// once. This stub leaves the threshold as it is.
        /// </summary>
        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { }

        private bool MayDrag(PointerEventData eventData) => IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;

        // The value along the fill's container (the slider's own rectangle when it has no fill), left to right, under the pointer.
        private void UpdateDrag(PointerEventData eventData)
        {
            RectTransform clickRect = m_FillRect != null ? m_FillRect.parent as RectTransform : transform as RectTransform;
            if (clickRect == null || clickRect.rect.width <= 0f) return;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, eventData.pointerPressRaycast.module?.eventCamera, out Vector2 localCursor)) return;
            // Unity's Slider follows its direction (vertical axis, reversed ends) and keeps the
            // pointer's offset when the press lands on the handle. Here every press or drag takes
            // the value straight from the horizontal position.
            normalizedValue = Mathf.Clamp01((localCursor.x - clickRect.rect.x) / clickRect.rect.width);
        }

        private float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            return m_WholeNumbers ? Mathf.Round(newValue) : newValue;
        }

        protected virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }
    }

    /// <summary>
    /// Unlike Unity's Scrollbar, this one handles no drags, so its value changes only through value
    /// or SetValueWithoutNotify.
    /// </summary>
    public class Scrollbar : Selectable
    {
        public enum Direction { LeftToRight, RightToLeft, BottomToTop, TopToBottom }
        [Serializable] public class ScrollEvent : UnityEvent<float> { }

        [SerializeField] private RectTransform m_HandleRect;
        [SerializeField] private float m_Value;
        [SerializeField] private float m_Size = 0.2f;
        [SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

        public RectTransform handleRect { get => m_HandleRect; set => m_HandleRect = value; }
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
        public ScrollEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }

        public float value { get => m_Value; set => Set(value); }

        public virtual void SetValueWithoutNotify(float input) { Set(input, false); }

        private void Set(float input, bool sendCallback = true)
        {
            float currentValue = m_Value;
            m_Value = Mathf.Clamp01(input);
            if (currentValue == m_Value) return;
            if (sendCallback) m_OnValueChanged.Invoke(m_Value);
        }
    }
}
