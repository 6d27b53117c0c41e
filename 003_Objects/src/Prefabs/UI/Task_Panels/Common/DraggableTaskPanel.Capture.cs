using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The panels whose items are captured by the pointer: the area and warning images an item is told
/// of, the panel's animator, and the depth helper that keeps the held item drawn above the rest.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    [SerializeField, Tooltip("The area the captured items are dragged within")]
    protected Image draggableAreaImage;

    [SerializeField, Tooltip("The image warning the player off (an item over it is not moved)")]
    protected Image warningIndicatorImage;

    [SerializeField, Tooltip("The object the depth helper keeps the held items drawn above")]
    protected Transform simpleDepthTransform;

    private Animator panelAnimator;

    /// <summary>The panel's animator (the first under it).</summary>
    protected Animator mAnimator => panelAnimator != null ? panelAnimator : panelAnimator = GetComponentInChildren<Animator>(true);

    /// <summary>The panel's depth helper (added when missing).</summary>
    protected SimpleDepth simpleDepth => TryGetComponent(out SimpleDepth depth) ? depth : gameObject.AddComponent<SimpleDepth>();

    public partial class DraggableItem
    {
        private Image areaImage;
        private Image warningImage;
        private DraggableTaskPanel capturePanel;
        private Animator captureAnimator;

        /// <summary>Whether the item was set up for capture.</summary>
        public bool Inited { get; private set; }

        /// <summary>Whether the pointer holds the item.</summary>
        public bool IsCaptured => IsDragging;

        /// <summary>Whether something came into the panel's drop area.</summary>
        public bool IsAboveDropArea => capturePanel != null && capturePanel.dropArea != null && capturePanel.dropArea.isDetected;

        /// <summary>Whether the item lies over the warning image (while it shows).</summary>
        public bool IsOverWarningIndicator
        {
            get
            {
                RectTransform own = RectTransform;
                return warningImage != null && warningImage.isActiveAndEnabled && own != null
                    && RectTransformUtility.RectangleContainsScreenPoint(warningImage.rectTransform, RectTransformUtility.WorldToScreenPoint(null, own.position), null);
            }
        }

        /// <summary>The animator of the item's panel, as the item was set up with.</summary>
        public Animator CaptureAnimator => captureAnimator;

        /// <summary>
        /// Sets the item up for capture: the area it is dragged within, the warning image, its panel
        /// and the panel's animator.
        /// </summary>
        public void Init(Image draggableArea, Image warningIndicator, DraggableTaskPanel panel, Animator animator)
        {
            areaImage = draggableArea;
            warningImage = warningIndicator;
            capturePanel = panel;
            captureAnimator = animator;
            if (areaImage != null) SetDraggableParent(areaImage.rectTransform);
            Inited = true;
        }

        /// <summary>The pointer lets go of the item where it is.</summary>
        public void OnRelease()
        {
            StopDragging(false);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (!Inited || !IsInteractable()) return;
            Image own = ObjImage;
            if (own == null) return;
            StartDragging(own);
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            if (Inited && IsDragging) OnRelease();
        }
    }
}
