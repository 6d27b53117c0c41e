using UnityEngine;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class DraggableTaskPanel
{
    public partial class DraggableItem
    {
        private Vector2 swipeStartPointer;
        private Vector2 swipeStartAnchored;
        private SimpleInteractions_IO.WorkflowStep.SwipeDirection swipeDirection;
        private Rigidbody2D swipeBody;
        private bool swipeBodyWasKinematic;
        private Rect? swipeClamp;

        /// <summary>
        /// Drags the element from where the pointer is now, along the swipe's direction (up and down
        /// move it only vertically, left and right only horizontally, any freely). A grab may set the
        /// element's body still while it is held (unless ignoreRigidbody).
        /// </summary>
        public DraggableItem(RectTransform element, Vector3 startPosition, SimpleInteractions_IO.WorkflowStep.SwipeDirection direction,
            bool grabbing = false, Image image = null, bool ignoreRigidbody = false)
        {
            heldItem = element;
            swipeDirection = direction;
            swipeStartPointer = Input.mousePosition;
            swipeStartAnchored = element.anchoredPosition;
            IsDragging = true;
            if (grabbing && !ignoreRigidbody && image != null && image.TryGetComponent(out swipeBody))
            {
                swipeBodyWasKinematic = swipeBody.isKinematic;
                swipeBody.isKinematic = true;
            }
        }

        /// <summary>The element's place in its panel.</summary>
        public Vector2 PanelPosition => heldItem != null ? heldItem.anchoredPosition : Vector2.zero;

        /// <summary>The element follows the pointer (along its direction, within its clamp area); hands back its place.</summary>
        public void OnDragElement(out Vector2 position)
        {
            if (heldItem == null)
            {
                position = Vector2.zero;
                return;
            }
            Canvas canvas = heldItem.GetComponentInParent<Canvas>();
            float scale = canvas != null && canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
            Vector2 delta = ((Vector2)Input.mousePosition - swipeStartPointer) / scale;
            switch (swipeDirection)
            {
                case SimpleInteractions_IO.WorkflowStep.SwipeDirection.Up:
                case SimpleInteractions_IO.WorkflowStep.SwipeDirection.Down:
                    delta.x = 0f;
                    break;
                case SimpleInteractions_IO.WorkflowStep.SwipeDirection.Left:
                case SimpleInteractions_IO.WorkflowStep.SwipeDirection.Right:
                    delta.y = 0f;
                    break;
            }
            position = swipeStartAnchored + delta;
            if (swipeClamp.HasValue)
                position = new Vector2(Mathf.Clamp(position.x, swipeClamp.Value.xMin, swipeClamp.Value.xMax),
                    Mathf.Clamp(position.y, swipeClamp.Value.yMin, swipeClamp.Value.yMax));
            heldItem.anchoredPosition = position;
        }

        /// <summary>The drag ends where the element is (its body moves again); hands back its place.</summary>
        public void OnDragElementEnd(out Vector2 position)
        {
            IsDragging = false;
            position = PanelPosition;
            if (swipeBody != null)
                swipeBody.isKinematic = swipeBodyWasKinematic;
        }

        /// <summary>The element is drawn over its siblings.</summary>
        public void SetToFront()
        {
            if (heldItem != null)
                heldItem.SetAsLastSibling();
        }

        /// <summary>The element stays within the canvas (of the size given, centred on its anchors) less the offset.</summary>
        public void StartClampArea(Vector3 startPosition, Vector2 canvasSize, RectOffset offset)
        {
            Vector2 half = canvasSize / 2f;
            swipeClamp = Rect.MinMaxRect(-half.x + offset.left, -half.y + offset.bottom, half.x - offset.right, half.y - offset.top);
        }
    }
}
