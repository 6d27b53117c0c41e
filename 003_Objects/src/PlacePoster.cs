/*
 * Runs a two-phase poster task. On enable the poster is made transparent, and Update fades it in
 * while it and the rolled poster slide left from their Awake start points; the slide halts on the
 * frame the alpha first reaches 0.5. After that, holding the left button with the pointer inside
 * posterMask pushes the poster right, and releasing the button, or using a gamepad, lets it drift
 * back left. posterPos carries the pushed position between frames. The gamepad cursor is started
 * and ended in OnEnable, OnDisable and the gamepad handlers, and OnGamepadUpdate chooses where the
 * cursor is held.
 */
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Panel where the player drags a poster into place; the task completes once the slid-in poster's
/// anchored x passes 315.
/// </summary>
public class PlacePoster : DraggableTaskPanel, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{
    [SerializeField] private Image rolledPoster;
    [SerializeField] private Image poster;

    [SerializeField] private SfxGroup sfx;

    [SerializeField] private RectTransform exitTrigger;

    [SerializeField] private RectTransform posterMask;

    /// <summary>
    /// Drag state for the poster, built in Awake from the poster image and passed to the base class
    /// drag helpers.
    /// </summary>
    private DraggableItem posterItem;

    /// <summary>
    /// Set only through GrabPoster. While it is false, the slide-in copies the poster's position
    /// into posterPos, so later pushes start where the slide left off. It also picks the cursor
    /// target in OnGamepadUpdate.
    /// </summary>
    private bool posterGrabbed;

    /// <summary>
    /// Latches true in Update once the poster's world position enters exitTrigger, and stays true
    /// until EnterDragArea(false) or OnEnable clears it.
    /// </summary>
    private bool posterInArea = false;
    /// <summary>
    /// Position driven by input; only its x is changed, then clamped into the poster's anchored x
    /// each frame.
    /// </summary>
    private Vector2 posterPos;

    protected override void Awake()
    {
        base.Awake();

        posterItem = new DraggableItem(poster);

        setupDraggableItem(posterItem, poster.rectTransform,
            new Rect(0f, 0f, 1920f, 1080f),
            new Rect(posterMask.rect.position.x - posterItem.after.width, posterMask.rect.position.y - posterItem.after.height,
                (posterMask.rect.width + posterItem.after.width) * 2, (posterMask.rect.height + posterItem.after.height) * 2));

        addDragToClickPosition(poster.rectTransform, posterItem, false);

        // These starting points equal the Lerp start values in Update, so the first fade frame
        // does not jump.
        poster.rectTransform.anchoredPosition = new Vector2(450f, 0f);
        rolledPoster.rectTransform.anchoredPosition = new Vector2(-1000f, 0f);
        
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Zero alpha restarts the fade-in in Update. The alpha check there also keeps the task
        // from completing at once, since the poster starts at x 450, which is already past 315.
        poster.color = new Color(1f, 1f, 1f, 0f);
        rolledPoster.color = new Color(1f, 1f, 1f, 1f);

        posterGrabbed = false;
        posterInArea = false;

        posterItem.allowMouseMovement = true;

        posterPos = poster.rectTransform.anchoredPosition;

        timer = 0;

        if (gamepadCursor != null)
        {
            posterItem.allowGamepadMovement = true;
            gamepadCursor.OnBeginGamepadInteraction(poster.rectTransform.anchoredPosition, this);
        }

        // Removing before adding keeps a single subscription even if OnEnable runs again.
        InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
        InputDeviceManager.OnInputDeviceChanged += OnInputDeviceChanged;
    }

    private void OnDisable()
    {
        if (gamepadCursor != null)
        {
            posterItem.allowGamepadMovement = false;
            gamepadCursor.OnEndGamepadInteraction();
        }

        InputDeviceManager.OnInputDeviceChanged -= OnInputDeviceChanged;
    }

    float timer = 0;
    // Update is called once per frame
    void Update()
    {
        // timer grows at twice real time and v lerps from the current alpha, so the fade speeds
        // up: a 0.016 s first frame gives timer 0.032 and v 0.032. The block stops once alpha
        // reaches 0.5, leaving the poster mid-slide; for example, v 0.55 puts it at x 450 - 750 *
        // 0.55 = 37.5.
        if (poster.color[3] < 0.5 && timer < 1.0f)
        {
            float a = poster.color[3];
            timer += Time.deltaTime * 2;
            float v = Mathf.Lerp(a, 1f, timer);
            poster.color = new Color(1f, 1f, 1f, v);

            rolledPoster.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(-1000f, 0f), new Vector2(-200f, 0f), v);
            poster.rectTransform.anchoredPosition = Vector2.Lerp(new Vector2(450f, 0f), new Vector2(-300f, 0f), v);

            if (!posterGrabbed)
                posterPos = poster.rectTransform.anchoredPosition;
        }

        if (!posterInArea)
        {
            posterInArea = PointInRect(poster.rectTransform.position, exitTrigger);
        }

        // Moving past x 315 once the poster has slid in finishes the task; this check runs every
        // frame regardless of input device.
        if (poster.color[3] >= 0.5f && poster.rectTransform.anchoredPosition.x > 315f)
        {
            CompleteTask();
        }

        if (InputDeviceManager.DeviceType != InputDevice.Gamepad)
        {
            // Mouse input acts only while the pointer is inside posterMask. Holding the button
            // pushes right at 1000 units per second and releasing it slides back at 500, with the
            // anchored x capped at posterMask's anchored x.
            if (PointInRect(Input.mousePosition, posterMask))
            {
                if (Input.GetMouseButton(0))
                {
                    posterPos.x += 1000.0f * Time.deltaTime;
                    poster.rectTransform.anchoredPosition = new Vector2(Mathf.Clamp(posterPos.x, -9999, posterMask.anchoredPosition.x), poster.rectTransform.anchoredPosition.y);
                }
                else
                {
                    posterPos.x -= 500.0f * Time.deltaTime;
                    poster.rectTransform.anchoredPosition = new Vector2(Mathf.Clamp(posterPos.x, -9999, posterMask.anchoredPosition.x), poster.rectTransform.anchoredPosition.y);
                }
            }
        }
        else
        {
            // On gamepad the poster always drifts left. The cursor is locked to it only while it
            // is dragged by gamepad rather than by mouse.
            posterPos.x -= 500.0f * Time.deltaTime;
            poster.rectTransform.anchoredPosition = new Vector2(Mathf.Clamp(posterPos.x, -9999, posterMask.anchoredPosition.x), poster.rectTransform.anchoredPosition.y);

            if (posterItem.dragging && !posterItem.draggingWithMouse)
            {
                gamepadCursor.Lock(poster.rectTransform.anchoredPosition);
            }
            else
            {
                gamepadCursor.Unlock();
            }
        }
    }

    /// <summary>
    /// Treats the rect's world or local position as its lower-left corner and extends it by the
    /// rect size. Edges are exclusive, so a point on a border is outside. Example: position (100,
    /// 50) and size 200 x 100 contain (150, 80) but not (300, 80).
    /// </summary>
    public bool PointInRect(Vector2 point, RectTransform rect, bool local = false)
    {
        float left, right, top, bottom;
        if (local)
        {
            left = rect.localPosition.x;
            right = rect.localPosition.x + rect.rect.width;
            top = rect.localPosition.y + rect.rect.height;
            bottom = rect.localPosition.y;
        }
        else
        {
            left = rect.position.x;
            right = rect.position.x + rect.rect.width;
            top = rect.position.y + rect.rect.height;
            bottom = rect.position.y;
        }

        bool pass = false;
        pass = left < point.x && right > point.x && point.y < top;
        pass = pass && point.y > bottom;

        return pass;
    }

    /// <summary>
    /// Plays the grab sound only on grabbing, not on release.
    /// </summary>
    public void GrabPoster(bool grabbed)
    {
        posterGrabbed = grabbed;

        if (grabbed)
        {
            sfx.Play("Grab");
        }
    }

    public void EnterDragArea(bool entered)
    {
        posterInArea = entered;
    }

    public void OnGamepadConnected()
    {
        posterItem.allowGamepadMovement = true;
        gamepadCursor.OnBeginGamepadInteraction(poster.rectTransform.anchoredPosition, this);
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        posterItem.allowGamepadMovement = false;
        gamepadCursor.OnEndGamepadInteraction();
    }

    public void OnGamepadUpdate()
    {
        if (posterItem.hover && posterGrabbed)
        {
            // Clamp01(1/timer) is 1 while timer is at or below 1, including timer 0, where 1/0 is
            // infinity.
            gamepadCursor.Lock(posterItem.after.anchoredPosition, Mathf.Clamp01(1/timer));
        }
        else
        {
            // Otherwise the cursor rests 30 units right of the before position, following the
            // poster's y but kept within 400 units above or below that position.
            Vector2 pos = posterItem.before.anchoredPosition;
            pos.y = Mathf.Clamp(poster.rectTransform.anchoredPosition.y, pos.y - 400f, posterItem.before.anchoredPosition.y + 400f);
            gamepadCursor.Lock(pos + new Vector2(30f, 0f), Mathf.Clamp01(1 / timer));
        }
    }
}
