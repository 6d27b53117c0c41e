using System;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

namespace APIs.DragAndDrop
{
    /// <summary>
    /// Clicking and holding the interactable, and its highlight and icons (the lounge doors').
    /// </summary>
    public partial class Interactable : IPointerDownHandler, IPointerUpHandler
    {
        [Header("Lounge")]
        public SpriteRenderer bg;
        public SpriteRenderer Highlight;
        public SpriteRenderer Icon;
        public SpriteRenderer IconWhite;
        public SpriteRenderer IconRed;
        public SpriteRenderer IconDND;
        /// <summary>How long (seconds) a press lasts before it counts as a hold.</summary>
        public float holdSeconds = 0.6f;

        /// <summary>Raised when the interactable is clicked (pressed and let go before a hold).</summary>
        public event Action OnClick;

        /// <summary>Raised when the interactable is held.</summary>
        public event Action OnHold;

        private bool pressing;

        /// <summary>Whether the interactable takes clicks.</summary>
        public bool Enable
        {
            get => interactable;
            set => interactable = value;
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            if (!interactable)
                return;
            pressing = true;
            StartCoroutine(WaitForHold());
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!pressing)
                return;
            pressing = false;
            OnClick?.Invoke();
        }

        /// <summary>Forgets the press under way, so letting go does not count as a click.</summary>
        public void Reset() => pressing = false;

        private IEnumerator WaitForHold()
        {
            yield return new WaitForSeconds(holdSeconds);
            if (pressing)
                OnHold?.Invoke();
        }
    }
}
