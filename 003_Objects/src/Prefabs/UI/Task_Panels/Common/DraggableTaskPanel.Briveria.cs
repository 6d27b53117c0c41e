using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels.Common;

/// <summary>
/// The framework drag panels: the controls shown for the gamepad or the pointer, the pointer's drag
/// strength, the per-frame input listeners, what is under a point, and ending the panel's task.
/// </summary>
public abstract partial class DraggableTaskPanel
{
    [SerializeField, Tooltip("The movement controls shown while a gamepad plays the panel")]
    private GameObject movementControlsContainer;

    [SerializeField, Tooltip("The area the pointer plays in (hidden while a gamepad plays)")]
    private GameObject playableInputAreaObject;

    [SerializeField, Tooltip("The cursor the gamepad moves")]
    private GameObject movementCursorObject;

    [SerializeField, Tooltip("How closely a held item follows the pointer each frame (1 at once)")]
    protected float mouseIntensity = 1f;

    /// <summary>Set once the gamepad moves the held item.</summary>
    protected bool moveForGamePad;

    /// <summary>The movement controls shown while a gamepad plays (the child of that name, made when missing).</summary>
    protected GameObject MovementControlsContainer => movementControlsContainer = FindOrMake(movementControlsContainer, "MovementControlsContainer");

    /// <summary>The area the pointer plays in (the child of that name, made when missing).</summary>
    protected GameObject playableInputArea => playableInputAreaObject = FindOrMake(playableInputAreaObject, "PlayableInputArea");

    /// <summary>The cursor the gamepad moves (the child of that name, made when missing).</summary>
    protected GameObject movementCursor => movementCursorObject = FindOrMake(movementCursorObject, "MovementCursor");

    /// <summary>The listener is called once a frame while a gamepad is plugged in.</summary>
    protected void addInputSystemListener(Action listener) => InputSystemListenerDispatcher.Instance.Add(listener);

    /// <summary>The listener is no longer called.</summary>
    protected void removeInputSystemListener(Action listener)
    {
        if (InputSystemListenerDispatcher.HasInstance) InputSystemListenerDispatcher.Instance.Remove(listener);
    }

    /// <summary>The images under the screen point, topmost first.</summary>
    protected List<Image> RaycastDraggableElement(Vector2 screenPoint)
    {
        var images = new List<Image>();
        if (EventSystem.current == null) return images;
        var results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(new PointerEventData(EventSystem.current) { position = screenPoint }, results);
        foreach (RaycastResult result in results)
            if (result.gameObject != null && result.gameObject.TryGetComponent(out Image image)) images.Add(image);
        return images;
    }

    /// <summary>The panel's task ends after the delay: as failed when failed is set, else won.</summary>
    protected void CancelPanelTask(bool failed, float delay)
    {
        if (failed) FailAndClose(delay);
        else CompleteAndClose(delay);
    }

    private GameObject FindOrMake(GameObject current, string childName)
    {
        if (current != null) return current;
        Transform child = transform.Find(childName);
        if (child != null) return child.gameObject;
        var made = new GameObject(childName, typeof(RectTransform));
        made.transform.SetParent(transform, false);
        return made;
    }

    public partial class DraggableItem
    {
        private Func<Vector2, List<Image>> raycast;
        private Action releaseCallback;
        private Action<bool> grabCallback;
        private Action<bool> releaseFlagCallback;
        private Image heldImage;
        private float followTime;

        /// <summary>An item that finds what is under it with the raycast and is let go through the release action.</summary>
        public DraggableItem(Func<Vector2, List<Image>> raycastElements, Action release)
        {
            raycast = raycastElements;
            releaseCallback = release;
        }

        /// <summary>An item that tells the grab action when it is taken and the release action when let go (true held, false not).</summary>
        public DraggableItem(Action<bool> grab, Action<bool> release)
        {
            grabCallback = grab;
            releaseFlagCallback = release;
        }

        /// <summary>The image is taken.</summary>
        public void Grab(Image image)
        {
            heldImage = image;
            heldItem = image != null ? image.rectTransform : heldItem;
            IsDragging = true;
            grabCallback?.Invoke(true);
        }

        /// <summary>The held item follows the pointer more slowly: it takes the time given to catch up.</summary>
        public void AddTimeVariability(float duration) => followTime = Mathf.Max(0f, duration);

        /// <summary>
        /// The frame's drag: while the pointer (the mouse, or the gamepad's confirm) is held the
        /// item follows it by the intensity; let go, the item is released.
        /// </summary>
        public void Dragging(RectTransform rect, float intensity)
        {
            if (rect == null) return;
            bool held = Input.GetMouseButton(0) || (Gamepad.current != null && Gamepad.current.buttonSouth.isPressed);

            if (!IsDragging)
            {
                if (held && Input.GetMouseButtonDown(0) && RectTransformUtility.RectangleContainsScreenPoint(rect, Input.mousePosition, null))
                {
                    heldItem = rect;
                    IsDragging = true;
                    grabCallback?.Invoke(true);
                }
                return;
            }

            if (held)
            {
                if (Gamepad.current == null || Input.GetMouseButton(0))
                {
                    float step = followTime > 0f ? Mathf.Clamp01(Time.deltaTime / followTime) : 1f;
                    Vector3 target = new Vector3(Input.mousePosition.x, Input.mousePosition.y, rect.position.z);
                    rect.position = Vector3.Lerp(rect.position, target, Mathf.Clamp01(intensity) * step);
                }
                return;
            }

            IsDragging = false;
            releaseFlagCallback?.Invoke(false);
            releaseCallback?.Invoke();
        }

        /// <summary>The frame's drag of the image.</summary>
        public void Dragging(Image image, float intensity) => Dragging(image != null ? image.rectTransform : null, intensity);

        /// <summary>The image the held item was let go on: the topmost under it other than itself (none when there is none).</summary>
        public Image GetReleaseObject()
        {
            if (raycast == null) return null;
            Vector2 point = heldItem != null ? RectTransformUtility.WorldToScreenPoint(null, heldItem.position) : (Vector2)Input.mousePosition;
            foreach (Image image in raycast(point))
                if (image != heldImage && (heldItem == null || !image.transform.IsChildOf(heldItem)))
                    return image;
            return null;
        }

        /// <summary>Nothing is held any more.</summary>
        public void ClearObjects()
        {
            heldImage = null;
            IsDragging = false;
        }
    }
}
