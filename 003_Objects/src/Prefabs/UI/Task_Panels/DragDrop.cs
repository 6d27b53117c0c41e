using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// An item of a panel that is picked up with the pointer and dropped again (a box, or a shelf it
    /// is dropped on). It holds its plain and highlighted sprites, tells the panel when it is picked
    /// up, let go, entered and left, and Release sends it back to where it was picked up.
    /// </summary>
    public class DragDrop : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        public Sprite spriteStock;
        public Sprite spriteHighlighted;

        /// <summary>Whether the item is held now.</summary>
        [System.NonSerialized] public bool _clicked;

        public UnityEvent<GameObject> onPickUp = new UnityEvent<GameObject>();
        public UnityEvent<GameObject> onRelease = new UnityEvent<GameObject>();
        public UnityEvent<GameObject> onEnter = new UnityEvent<GameObject>();
        public UnityEvent onExit = new UnityEvent();

        private Vector3 pickUpPosition;

        private void Awake() => pickUpPosition = transform.position;

        public void OnPointerDown(PointerEventData eventData)
        {
            _clicked = true;
            pickUpPosition = transform.position;
            onPickUp.Invoke(gameObject);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            if (!_clicked) return;
            onRelease.Invoke(gameObject);
            _clicked = false;
        }

        public void OnPointerEnter(PointerEventData eventData) => onEnter.Invoke(gameObject);

        public void OnPointerExit(PointerEventData eventData) => onExit.Invoke();

        /// <summary>Drops the item back where it was picked up.</summary>
        public void Release()
        {
            _clicked = false;
            transform.position = pickUpPosition;
        }
    }
}
