/*
 * Adds a pullable wire handle to a gauge panel. PushButton grabs the handle when the gauge
 * evaluates as off and otherwise releases it. Update stops or starts a rewind coroutine that waits
 * delayToRepull seconds, then drives the inherited AnimationTime along rewindAnimationCurve until
 * it drops to zero or below. UpdateWire lays each wire body from its start toward its end, or
 * toward the start point when it has none. Gamepad callbacks are subscribed in OnEnable and
 * removed in OnDisable; they move the cursor to the start point, hover the current item and keep
 * the cursor's panel tracker on this panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class GaugeWithWire_IO : Gauge_IO, GamepadCursor.IGamepadCursor, GamepadCursor.IGamepadCursorUpdate
{

    [SeparatorAttribute("Wire Specific", true)]
    [SerializeField] private RectTransform mainCanvas;
    /// <summary>
    /// Its position is sampled every physics step to compute velocity.
    /// </summary>
    [SerializeField] private GamepadCursor cursor;
    [SerializeField] private RectOffset limitCanvasOffset;
    [Space(10)]
    [SerializeField] private RectTransform button;
    [SerializeField] private RectTransform startPoint;
    [SerializeField] private PullDirection pullDirection;
    /// <summary>
    /// Seconds before a rewind begins, and also the window after lastTimeRepulled during which
    /// ReleaseWireHandle is ignored.
    /// </summary>
    [SerializeField] private float delayToRepull = 1.5f;
    [SerializeField] private float minPullSpeedToUseButton = 40;
    [SerializeField] private float minPullDstToUseButton = 100;
    [SerializeField] private Wire[] wires;
    [SerializeField] private bool releaseWireHandleAfterUnclick;
    /// <summary>
    /// When set, the handle cannot be released while AnimationTime is above zero.
    /// </summary>
    [SerializeField] private bool releaseWireHandleAfterPull;
    [SerializeField] private AnimationCurve rewindAnimationCurve;

    private Canvas canvas;
    private bool isDragging = false;
    private float lastTimeRepulled = 0;
    /// <summary>
    /// Stays set after the coroutine finishes on its own, so Update starts another rewind only
    /// after StopRewindCoroutine has cleared it.
    /// </summary>
    private Coroutine rewindCoroutine;
    private Vector2 previousPos;
    private Vector2 currentPos;
    private Vector2 velocity;

    protected override void OnEnable()
    {
        base.OnEnable();

        if (IsNewInitiation)
        {
            //this should set the controller nav.
            SetControllerNav(true);
        }

        if (GamepadCursor.WasGamepadConnected())
        {
            OnGamepadConnected();
        }

        GamepadCursor.OnGamepadConnectedCallback += OnGamepadConnected;
        GamepadCursor.OnGamepadDisconnectedCallback += OnGamepadDisconnected;
    }


    protected override void OnDisable()
    {
        base.OnDisable();
        GamepadCursor.OnGamepadConnectedCallback -= OnGamepadConnected;
        GamepadCursor.OnGamepadDisconnectedCallback -= OnGamepadDisconnected;

        //"cleanup" after disable.
        SetControllerNav(false);
    }

    /// <summary>
    /// True does nothing; false with a gamepad connected runs the disconnect handler as a panel
    /// close, which unhovers the current item without moving the panel tracker.
    /// </summary>
    protected override void SetControllerNav(bool set)
    {
        if (set)
        {
            return;
        }

        if (GamepadCursor.WasGamepadConnected())
        {
            OnGamepadDisconnected(true);
        }
    }

    protected override void Update()
    {
        base.Update();

        // Keeps the gamepad cursor's panel tracker on this panel's screen position every frame.
        if (GamepadCursor.WasGamepadConnected() && OverlayCanvas != null)
        {
            Camera cam = GamepadCursor.FindCamFromOverlay(OverlayCanvas.GetComponent<Canvas>());

            if (cam == null)
            {
                return;
            }

            if (GamepadCursor.Instance != null)
            {
                GamepadCursor.Instance.SetPanelTracker(cam.WorldToScreenPoint(transform.position), GamepadCursor.PanelType.Regular);

            }
        }

        if (mainCanvas == null || startPoint == null || button == null)
        {
            return;
        }

        if (wires == null)
        {
            return;
        }

        // Order matters: an off gauge releases the handle, an empty gauge or an active drag stops
        // any rewind, and only otherwise may a rewind start, and then only when AnimationTime is
        // already zero or less.
        if (EvalIsOff())
        {
            StopRewindCoroutine();
            ReleaseWireHandle();
            return;
        }

        if (EvalPercentage() <= 0)
        {
            StopRewindCoroutine();
            return;
        }
        else if (isDragging)
        {
            StopRewindCoroutine();
            return;
        }

        if (rewindCoroutine == null && AnimationTime <= 0)
        {
            rewindCoroutine = StartCoroutine(C_RewindWireHandle());
        }

    }

    protected void FixedUpdate()
    {
        previousPos = currentPos;
        currentPos = cursor.transform.position;
        // Cursor velocity in units per second; moving 2 units in a 0.02 s step gives 100.
        velocity = (currentPos - previousPos) / Time.fixedDeltaTime;
    }

    public override void PushButton()
    {
        base.PushButton();

        // An off gauge grabs the handle; an on gauge releases it unless a drag is in progress.
        if (EvalIsOff())
        {
            GrabWireHandle();
        }
        else
        {
            if (!isDragging)
            {
                ReleaseWireHandle();
            }
        }
    }

    private void StopRewindCoroutine()
    {
        if (rewindCoroutine == null)
        {
            return;
        }

        StopCoroutine(rewindCoroutine);
        rewindCoroutine = null;
    }

    private IEnumerator C_RewindWireHandle()
    {
        yield return new WaitForSeconds(delayToRepull);
        float progress = 0;
        float time = 0;

        // Up and Right start from 300 − y of the start point, Down and Left from |y|, and time is
        // that value over 300. Example: Up with y = 60 gives AnimationTime 240 and time 0.8.
        if (pullDirection == PullDirection.Up || pullDirection == PullDirection.Right)
        {
            AnimationTime = 300 - startPoint.localPosition.y;
            progress = 300 - startPoint.localPosition.y;
            time = progress / 300;
        }
        else
        {
            AnimationTime = Mathf.Abs(startPoint.localPosition.y);
            progress = Mathf.Abs(startPoint.localPosition.y);
            time = progress / 300;
        }


        // Each fixed step samples the curve 0.01 further along. Up and Right end once the curve
        // reaches (300 − y)/300, Down and Left once it falls to |y|/300, and any direction ends if
        // progress turns negative.
        while (progress >= 0)
        {
            if (AnimationTime <= 0)
            {
                yield break;
            }

            progress = 300 * rewindAnimationCurve.Evaluate(time);

            if (pullDirection == PullDirection.Up || pullDirection == PullDirection.Right)
            {
                AnimationTime = (300 - progress) - startPoint.localPosition.y;

            }
            else
            {
                AnimationTime = progress - Mathf.Abs(startPoint.localPosition.y);

            }

            time += 0.01f;
            yield return new WaitForFixedUpdate();
        }
    }

    protected void UpdateWire()
    {
        for (int i = 0; i < wires.Length; i++)
        {
            Wire currWire = wires[i];
            // A missing start places the wire at the origin of the body's parent space.
            Vector2 p1 = currWire.wireStart == null ? Vector2.zero : (Vector2)currWire.wireStart.localPosition;
            Vector2 p2 = Vector2.zero;
            Vector2 dir = Vector2.zero; //Forward Vector

            // Without an end, the wire runs to the start point; with one, the end is moved under
            // mainCanvas at scale 1 and its position is converted into that canvas's space.
            if (currWire.wireEnd == null)
            {
                p2 = (Vector2)startPoint.localPosition - p1;
            }
            else
            {
                //Makes sure that the wire is set to the main canvas, otherwise, error
                currWire.wireEnd.transform.SetParent(mainCanvas.transform);
                currWire.wireEnd.transform.localScale = new Vector3(1, 1, 1);

                p2 = (Vector2)mainCanvas.InverseTransformPoint(currWire.wireEnd.position) - p1;
            }

            // Example: p2 = (30, 40) gives dir (0.6, 0.8) and a body 50 long whose up axis points
            // to (−0.6, −0.8).
            dir = p2;
            dir = dir.normalized;

            //Set Direction
            currWire.wireBody.localPosition = p1;
            currWire.wireBody.rotation = Quaternion.identity;
            currWire.wireBody.up = -dir;

            // instantStretch uses a fixed length of 1024 instead of the measured distance.
            if (!currWire.instantStretch)
            {
                //Size to based width and height
                currWire.wireBody.sizeDelta = new Vector2(currWire.width, p2.magnitude);
            }
            else
            {
                //Size to based width and height
                currWire.wireBody.sizeDelta = new Vector2(currWire.width, 1024);
            }

            // Wire is a struct, so the loop works on a copy and stores it back.
            wires[i] = currWire;
        }
    }

    public void GrabWireHandle()
    {
        isDragging = true;
    }

    public void ReleaseWireHandle()
    {
        if (releaseWireHandleAfterPull && AnimationTime > 0)
        {
            return;
        }

        // Example: with lastTimeRepulled 10 and delayToRepull 1.5, calls are ignored until
        // Time.time passes 11.5.
        if (lastTimeRepulled + delayToRepull > Time.time)
        {
            return;
        }

        Debug.Log("Released");
        isDragging = false;
    }

    protected override void OnCompleteGoal()
    {
        // Dragging is cleared before the base completion runs.
        isDragging = false;
        base.OnCompleteGoal();
    }

    public void OnGamepadConnected()
    {
        if (GamepadCursor.Instance == null) return;

        if (OverlayCanvas != null)
        {
            Camera cam = GamepadCursor.FindCamFromOverlay(OverlayCanvas.GetComponent<Canvas>());
            if (cam == null)
            {
                return;
            }

            // The cursor is moved to the start point only when the overlay's camera is found.
            GamepadCursor.Instance.MoveCursorTo(startPoint.localPosition, mainCanvas.transform as RectTransform);
        }

        if (CurrItem != null)
        {
            CurrItem.OnHover(null);
        }
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {
        if (GamepadCursor.Instance == null) return;

        if (CurrItem != null)
        {
            CurrItem.OnHoverExit(null);
        }

        // When the panel is not closing, the tracker goes back to the overlay canvas, with a panel
        // type chosen by IsMinigame.
        if (!closingPanel && OverlayCanvas != null)
        {
            GamepadCursor.Instance.SetPanelTracker(OverlayCanvas, IsMinigame ? GamepadCursor.PanelType.Ralvito : GamepadCursor.PanelType.Regular);
        }
    }

    public void OnGamepadUpdate()
    {

        if (OverlayCanvas != null)
        {
            Camera cam = GamepadCursor.FindCamFromOverlay(OverlayCanvas.GetComponent<Canvas>());

            if (cam == null)
            {
                return;
            }

            if (GamepadCursor.Instance != null)
            {
                GamepadCursor.Instance.SetPanelTracker(cam.WorldToScreenPoint(transform.position), GamepadCursor.PanelType.Regular);
            }
        }

        // On each gamepad update as well, an off gauge releases the handle and stops any rewind.
        if (EvalIsOff())
        {
            StopRewindCoroutine();
            ReleaseWireHandle();
        }
    }



    /// <summary>
    /// Up and Right share one rewind formula, and Down and Left share the other.
    /// </summary>
    private enum PullDirection
    {
        Up,
        Right,
        Down,
        Left
    }


    /// <summary>
    /// One wire: a body of fixed width stretched from wireStart to wireEnd, or to the panel's start
    /// point when wireEnd is null.
    /// </summary>
    [System.Serializable]
    private struct Wire
    {
        public Transform wireStart;
        public Transform wireEnd;
        public RectTransform wireBody;
        public bool instantStretch;
        public float width;
    }

}
