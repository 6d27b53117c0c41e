/*
 * Runs a digging task on physics-driven rubble. The pointer, from the mouse or the gamepad cursor,
 * is mirrored by a body, and a point raycast on the Treasure Hunt layer under it picks a rubble
 * tile to grab. Once a held tile's local position leaves a box five times the size of a 1280 by
 * 720 frame, it is tweened to the box edge and shrunk away, and the task passes. While nothing is
 * held and all rubble sleeps, the tiles' current positions become their new home positions.
 * clickOverride switches FixedUpdate to driving the dragged object's velocity toward the pointer,
 * as used when the gamepad pickup drags the treasure.
 */
using System;
using System.Collections;
using DG.Tweening;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public class FindTreasure : DraggableTaskPanel, GamepadCursor.IGamepadPickup
{
    [SerializeField] private GameObject poofPrefab;
    [SerializeField] private GameObject treasure;
    [SerializeField] private Vector3[] treasurePositions;
    [SerializeField] private RectTransform[] rubble;
    [SerializeField] private Collider2D[] rubbleColliders;
    [SerializeField] private Rigidbody2D[] rubbleBodies;
    [SerializeField] private Rigidbody2D mouseRigid;
    [SerializeField] private SfxGroup sfx;

    private Vector3[] tilePositions, rubblePositions;
    private DraggableItem rubbleItem;
    private float timeSinceEnable;

    protected override void Awake()
    {
        base.Awake();
        // The first drag item serves as the rubble holder. ResetRubble, called from Init, clears
        // it again, so nothing counts as held right after enable.
        rubbleItem = dragItems[0];
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The coroutine clears clickOverride after one real-time second.
        canDrag = false;
        Init();
        StartCoroutine(OnGamepadPickupValidDelay(null));
    }

    private void OnDisable()
    {
        DOTween.Kill(this);
        sfx.FullStop();
    }

    public void Init()
    {
        lastMousePos = Vector2.zero;
        timeSinceEnable = 0f;

        for (var i = 0; i < rubbleBodies.Length; i++)
            rubbleBodies[i].velocity = Vector2.zero;

        // The current layout becomes the home layout. Only five entries are taken, so rubble needs
        // at least five tiles, and the loops over rubbleBodies index into these five.
        tilePositions = new[]
        {
            rubble[0].localPosition, rubble[1].localPosition, rubble[2].localPosition, rubble[3].localPosition,
            rubble[4].localPosition
        };
        
        ResetRubble();
        HideTreasure();
    }

    private void Update()
    {
        timeSinceEnable += Time.deltaTime;
        ProcessUIScaling(transform as RectTransform, 10f, 15f);
        
        var reset = true;

        for (var i = 0; i < rubbleBodies.Length; i++)
        {
            // Each frame the rotation eases back toward upright by at most 5 degrees.
            rubble[i].rotation =
                Quaternion.RotateTowards(rubble[i].rotation, Quaternion.Euler(0f, 0f, 0f), 5f);

            // Resetting needs nothing held and every body asleep, so a single awake body postpones
            // it.
            if (rubbleItem != null || !rubbleBodies[i].IsSleeping())
                reset = false;
        }

        if (reset && canDrag)
        {
            // The settled positions become the new home positions, so ResetRubble leaves the tiles
            // where they came to rest while clearing leftover motion, rotation and scale.
            tilePositions = new[]
            {
                rubbleBodies[0].transform.localPosition, rubbleBodies[1].transform.localPosition, 
                rubbleBodies[2].transform.localPosition, rubbleBodies[3].transform.localPosition, 
                rubbleBodies[4].transform.localPosition
            };
            
            ResetRubble();
        }
    }

    private void FixedUpdate()
    {
        if (!TaskActive())
            return;

        if (!clickOverride)
        {
            // A zero direction makes the ray test the pointer's point, and only non-trigger
            // colliders on the Treasure Hunt layer count.
            var hit = Physics2D.Raycast(GetWorldMousePos(), default, 1000f, 1 << LayerMask.NameToLayer("Treasure Hunt"));

            if (hit && hit.collider != null && !hit.collider.isTrigger)
            {
                GameObject hitObject = hit.collider.gameObject;
                var rubbleIndex = Array.IndexOf(rubbleBodies, hitObject.GetComponent<Rigidbody2D>());

                if (rubbleIndex != -1)
                {
                    // Grabbing waits 1.25 seconds after enable. While a tile is held, any later
                    // hit or miss ends the hold, and hits first check through GetTreasure whether
                    // the tile has left the frame.
                    if (rubbleItem == null && canDrag && timeSinceEnable >= 1.25f)
                        GrabRubble(hitObject);
                    else if (rubbleItem != null)
                    {
                        GetTreasure();
                        ReleaseRubble();
                    }
                }
                else if (rubbleItem != null)
                {
                    GetTreasure();
                    ReleaseRubble();
                }
            }
            else if (rubbleItem != null)
                ReleaseRubble();
        }
        else if (DraggedObject != null)
        {
            sfx.Play();
            var draggedRigid = DraggedObject.GetComponent<Rigidbody2D>();
            // Velocity is set to reach the pointer in one physics step. For example, a gap of 0.2
            // units with a 0.02 s step gives 10 units per second.
            draggedRigid.velocity = (GetWorldMousePos() - (Vector2) DraggedObject.transform.position) / Time.fixedDeltaTime;

            var hit = Physics2D.Raycast(GetWorldMousePos(), default, 1000f, 1 << LayerMask.NameToLayer("Treasure Hunt"));
            
            if (hit && hit.collider != null && !hit.collider.isTrigger)
            {
                GameObject hitObject = hit.collider.gameObject;
                var isRubble = Array.IndexOf(rubbleBodies, hitObject.GetComponent<Rigidbody2D>()) != -1;

                if (isRubble)
                    GetTreasure();
            }
        }
        else
        {
            if (!sfx.source.isPlaying)
                sfx.Stop();
        }

        // The sound keeps playing only while something is dragged and every rubble body is nearly
        // still. Otherwise it is stopped once its source has finished.
        var playSound = DraggedObject != null;

        for (var i = 0; i < rubbleBodies.Length; i++)
        {
            if (DraggedObject != null)
                playSound = playSound && DraggedObject != null && rubbleBodies[i].velocity.magnitude.IsAbout(0f);

            // Rotation is integrated by hand from the angular velocity. For example, 90 degrees
            // per second over a 0.02 s step adds 1.8 degrees.
            rubble[i].rotation = Quaternion.Euler(0f, 0f, rubble[i].localEulerAngles.z + rubbleBodies[i].angularVelocity* Time.fixedDeltaTime);
        }

        if (playSound)
        {
            sfx.Play();
            return;
        }

        if (!sfx.source.isPlaying)
            sfx.Stop();
    }

    public void ResetRubble()
    {
        rubbleItem = null;

        for (var i = 0; i < rubbleBodies.Length; i++)
        {
            // Each tile's tweens are killed first, so a running move or scale tween can't override
            // the restored position and scale. The zero-length DOScale brings the scale back to 1.
            DOTween.Kill(rubble[i]);
            rubble[i].localPosition = tilePositions[i];
            rubble[i].rotation = Quaternion.Euler(0f, 0f, 0f);
            rubble[i].DOScale(1f, 0f);
            rubbleColliders[i].enabled = true;
            rubbleBodies[i].simulated = true;
            rubbleBodies[i].angularVelocity = 0f;
            rubbleBodies[i].velocity = Vector2.zero;
        }
    }

    public void SpawnTreasure()
    {
        // The slot comes from the shared TaskPanel.Treasure index. The poof is created at the same
        // vector, which Instantiate takes as a world position.
        var position = treasurePositions[TaskPanel.Treasure];
        treasure.transform.localPosition = position;
        treasure.SetActive(true);
        Instantiate(poofPrefab, position, new Quaternion());
    }
    
    public void HideTreasure()
    {
        treasure.SetActive(false);
    }

    private void GrabRubble(GameObject rubble)
    {
        rubbleItem = dragItems[0];
        MoveDrag(rubble, GetWorldMousePos(), false);
        var index = Array.IndexOf(rubbleBodies, rubbleItem.Rigid);
        // The held tile's collider and simulation are turned off, so the pointer ray and physics
        // ignore it while held.
        rubbleColliders[index].enabled = false;
        rubbleBodies[index].simulated = false;
        rubbleBodies[index].velocity = Vector2.zero;
    }

    private void ReleaseRubble()
    {
        rubbleItem = null;
    }

    public void GetTreasure()
    {
        if (rubbleItem == null)
            return;

        var localPosition = rubbleItem.ItemObject.transform.localPosition;
        // Nothing happens while the tile is inside the bounds. Once it is outside, simulation is
        // restored and the drag is cleared. A 0.25 s sequence then moves the tile to the clamped
        // edge point while shrinking it to zero, and passes the task when done. Targeting this
        // panel lets OnDisable kill the sequence.
        if (FrameClampedPosition(localPosition, out Vector2 clampedPosition))
        {
            rubbleBodies[Array.IndexOf(rubbleBodies, rubbleItem.Rigid)].simulated = true;
            DraggedObject = null;
            var sequence = DOTween.Sequence().SetTarget(this);
            sequence.Insert(0f, rubbleItem.ItemObject.transform.DOLocalMove(clampedPosition, 0.25f));
            sequence.Insert(0f, rubbleItem.ItemObject.transform.DOScale(0f, 0.25f));
            sequence.OnComplete(() => PassTask());
            rubbleItem = null;
        }
    }

    private Vector2 GetWorldMousePos()
    {
        // Without a gamepad cursor the screen mouse position is used. With one, the cursor's
        // anchored position is transformed into world space.
        var mousePos = gamepadCursor == null
            ? (Vector2) Input.mousePosition
            : (Vector2) (gamepadCursor.transform as RectTransform).TransformPoint(gamepadCursor.rect.anchoredPosition);

        var mouseIsActive = Input.GetMouseButton(0) || Input.GetMouseButton(1) || gamepadCursor != null;
        // The pointer counts as moved only when it differs from the position stored at the end of
        // the previous call.
        var notMoving = (lastMousePos - mousePos).magnitude.IsAbout(0f);
        var outputPos = Canvas.renderMode == RenderMode.ScreenSpaceOverlay
            ? mouseRigid.transform.localPosition
            : mouseRigid.transform.position;
        var rect = (Canvas.transform as RectTransform);

        if (Canvas.renderMode == RenderMode.ScreenSpaceOverlay)
        {
            if (mouseIsActive && !notMoving)
            {
                var localScale = rect.localScale;
                // Maps the pointer into a 1280 by 720 reference space centred on the screen. For
                // example, on a 1920 by 1080 screen with canvas scale 1 the factor is 2/3, so a
                // pointer at x 1200 becomes 160.
                var trueLocalScale = new Vector2(1280f / Screen.width / localScale.x,
                    720f / Screen.height / localScale.y);
                var halfTestSize = new Vector2(640f, 360f);

                var squarePos =
                    (mousePos - new Vector2(Screen.width / 2f, Screen.height / 2f)) * trueLocalScale;

                // col is -2 when x is outside ±640 and -1 when y is outside ±360, with y taking
                // priority. Inside both, col is x/640 rounded, so 160 gives 0.
                var col = 0;

                if (squarePos.x < -halfTestSize.x || squarePos.x > halfTestSize.x)
                    col = -2;

                if (squarePos.y < -halfTestSize.y || squarePos.y > halfTestSize.y)
                    col = -1;

                if (col != -2 && col != -1)
                    col = Mathf.RoundToInt(squarePos.x / halfTestSize.x);

                // Continuing the example with col 0, width is 160 and the output x is 0 plus 80.
                // The y value is scaled from ±360 to half the canvas height.
                var width = squarePos.x - col * halfTestSize.x;

                outputPos = new Vector2(col * rect.sizeDelta.x / 2f + width / 2f,
                    squarePos.y / (halfTestSize.y / (rect.sizeDelta.y / 2f)));
            }

            // In overlay mode the body is placed at the computed local position, which is its own
            // position when the pointer is idle or still.
            mouseRigid.transform.localPosition = outputPos;
        }

        else
        {
            // Other render modes use the main camera's world point. When the pointer is idle or
            // still, the body's current world position is returned instead.
            if (mouseIsActive && !notMoving)
                outputPos = Camera.main.ScreenToWorldPoint(mousePos);
        }

        lastMousePos = mousePos;
        return outputPos;
    }

    private bool FrameClampedPosition(Vector2 localPosition, out Vector2 newPosition)
    {
        // The bounds are five times a 1280 by 720 frame, ±3200 by ±1800. For example, (4000, 100)
        // clamps to (3200, 100) and returns true, while any position inside returns false with
        // newPosition unchanged.
        var trueWidth = 1280f * 5f;
        var trueClampOutTest = new Vector2(trueWidth / 2f, 720f * 5f / 2f);
        
        newPosition = new Vector2(Mathf.Clamp(localPosition.x, -trueClampOutTest.x, trueClampOutTest.x),
            Mathf.Clamp(localPosition.y, -trueClampOutTest.y, trueClampOutTest.y));
        
        var wasClamped = false;

        if (Mathf.Abs(localPosition.x) > trueClampOutTest.x || Mathf.Abs(localPosition.y) > trueClampOutTest.y)
            wasClamped = true;

        return wasClamped;
    }
    
    public void OnGamepadPickupValid(Action<bool> callback)
    {
        gamepadCursor.DisableMouse();
        // Moving the treasure to the last sibling draws it above the other UI children. A second
        // later the click override is turned on and the treasure becomes the dragged object.
        treasure.transform.SetAsLastSibling();
        
        DOVirtual.DelayedCall(1f, () =>
        {
            clickOverride = true;
            MoveDrag(treasure, Vector3.zero, false);
        }, false).SetTarget(this);
    }

    public IEnumerator OnGamepadPickupValidDelay(Action<bool> callback)
    {
        yield return new WaitForSecondsRealtime(1f);
        // The wait runs in real time, so a paused Time.timeScale doesn't delay clearing the
        // override.
        clickOverride = false;
    }

    public void OnGamepadDrop()
    {
        // Dropping clears the dragged object and clears Override on every current task.
        DraggedObject = null;
        foreach (var mgTask in CurrentMgTasks)
            mgTask.Override = false;
    }
}
