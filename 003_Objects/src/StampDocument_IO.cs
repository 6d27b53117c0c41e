/*
 * A stamping panel: a press creates a drag that carries the stamp after the pointer, and Update
 * ends it when the left button is no longer held. PointerUp completes the task if the stamp is
 * then inside a collider tagged StampArea. The trigger callbacks keep inCollider current, and
 * startedClickingMouse ties each release to a press made since the last enable or release.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CyleTia.Managers;

public class StampDocument_IO : DraggableTaskPanel
{
    public Sprite[] flipperSprites;
    public Image flipperImg;
    public GameObject stamp;

    public AudioClip stampClip;

    private DraggableItem drag;
    private bool inCollider;
    /// <summary>
    /// Set by PointerDown and cleared on enable and after every release, so a release only stamps
    /// when a press in this cycle began it.
    /// </summary>
    private bool startedClickingMouse;

    protected override void Awake() =>
        base.Awake();

    protected override void OnEnable()
    {
        base.OnEnable();
        flipperImg.sprite = flipperSprites[0];
        startedClickingMouse = false;
    }

    /// <summary>The stamp pressed: it follows the pointer (the cursor hidden) until the button is let go.</summary>
    public void PointerDown()
    {
        UnityEngine.Cursor.visible = false;
        drag = DraggableItem.New((RectTransform)transform, (RectTransform)stamp.transform);
        drag.GetComponent<Image>().raycastTarget = false;
        startedClickingMouse = true;
    }

    private void OnDisable() =>
        UnityEngine.Cursor.visible = true;

    private void Update()
    {
        if (drag != null)
        {
            // Release is detected by polling, so letting go anywhere, even off the stamp, ends the
            // drag.
            if (!CrossPlatformInputManager.GetMouseButton(0))
            {
                PointerUp();
                return;
            }

            // Within 20 px the stamp snaps onto the pointer; farther away it closes a quarter of
            // the gap per frame, so an 80 px gap goes 60, 45, 33.75, 25.3, 19 and then snaps.
            if (Vector3.Distance(drag.rect.position, (Vector2)Input.mousePosition + drag.offset) < 20f) {
                drag.rect.position = (Vector2)Input.mousePosition + drag.offset;
            }
            else
                drag.rect.position = Vector2.Lerp(drag.rect.position, (Vector2)Input.mousePosition + drag.offset, .25f);
        }
    }

    public void PointerUp()
    {
        UnityEngine.Cursor.visible = true;
        // PointerUp dereferences drag, so it needs a drag started by PointerDown.
        drag.GetComponent<Image>().raycastTarget = true;
        drag.EndDrag();
        drag = null;

        // Let go on the stamp area, the document is stamped: the task is done.
        if (startedClickingMouse && inCollider)
        {
            // The last flipper sprite marks the stamped state; OnEnable puts back the first.
            flipperImg.sprite = flipperSprites[flipperSprites.Length - 1];
            audioSource.PlayOneShot(stampClip);
            CompleteTask();
        }
        startedClickingMouse = false;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("StampArea"))
        {
            inCollider = true;
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("StampArea"))
        {
            inCollider = false;
        }
    }
}
