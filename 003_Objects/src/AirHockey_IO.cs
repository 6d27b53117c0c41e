/*
 * Runs an air hockey panel in which the player drags a paddle, an AI paddle chases the puck, and
 * putting the puck into the goal nearest the AI's start completes the task. Awake caches the
 * rigidbodies and the paddle item and gathers the stuck points at the panel's position. OnEnable
 * freezes or places the puck on one of those points. The first FixedUpdate step that finds the
 * puck on one of the paddle's wouldable targets fires those targets and releases the puck. From
 * then on, each FixedUpdate checks for the winning goal, steers the AI paddle and keeps the puck
 * and colliders in step with the goal state, while gamepad callbacks move the paddle item with the
 * gamepad cursor.
 */
using System.Collections;
using System.Collections.Generic;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;

public class AirHockey_IO : DraggableTaskPanel, GamepadCursor.IGamepadCursor
{

    /// <summary>
    /// Paddle object the player controls; its wouldable interaction targets start play, and it is
    /// snapped back to its parent's position.
    /// </summary>
    [SerializeField] private GameObject playerPaddle;
    [SerializeField] private GameObject AIPaddle;
    [SerializeField] private GameObject puck;
    /// <summary>
    /// Goal areas tested in CheckWinCondition; only the one nearest aiStartingPosition counts as
    /// the winning goal.
    /// </summary>
    [SerializeField] private RectTransform[] goalTriggers;
    [SerializeField] private float aiMovementSpeed;
    /// <summary>
    /// Bounds applied to the AI paddle's target position in FixedUpdate.
    /// </summary>
    [SerializeField] private float minPlayableBoundaryX;
    [SerializeField] private float maxPlayableBoundaryX;
    [SerializeField] private float minPlayableBoundaryY;
    [SerializeField] private float maxPlayableBoundaryY;
    /// <summary>
    /// Distance between puck and AI paddle under which the AI aims at the puck instead of returning
    /// to aiStartingPosition.
    /// </summary>
    [SerializeField] float proximityThresholdToPuck;
    /// <summary>
    /// Points where the puck is parked before play; at least one is needed for the random pick in
    /// OnEnable.
    /// </summary>
    [SerializeField] private Transform[] puckStuckPositions;
    [SerializeField] private SfxGroup sfx;
    [SerializeField] Transform aiStartingPosition;
    [SerializeField] Collider2D aiCollider;
    [SerializeField] Collider2D playerCollider;
    /// <summary>
    /// Its enabled state is copied onto both paddle colliders every physics step.
    /// </summary>
    [SerializeField] Collider2D boundaryCollider;
    [SerializeField] int achievementId;

    Vector3 paddlePos;
    DraggableItem paddleItem;
    Rigidbody2D aiRigidbody;
    private Vector2 targetPosition;
    private Vector3 puckPos;
    private Rigidbody2D puckRigidbody;
    /// <summary>
    /// Set when the winning goal is handled; while it is set, the puck collider stays off and the
    /// AI paddle does not chase the puck.
    /// </summary>
    bool isGoal;
    /// <summary>
    /// Set by CheckWinCondition and consumed in the same FixedUpdate step.
    /// </summary>
    bool inAIGoal;
    Coroutine pursuePuckCoroutine;
    IEnumerator coroutine;
    bool hasPlayedGoalSfx;
    /// <summary>
    /// False until the puck has been released from its starting spot by the paddle's wouldable
    /// targets.
    /// </summary>
    bool HasStarted;

    protected override void Awake()
    {
        base.Awake();
        aiRigidbody = AIPaddle.GetComponent<Rigidbody2D>();
        puckRigidbody = puck.GetComponent<Rigidbody2D>();
        // The player's paddle item (Id "Paddle"), which the goal's reset snaps back; the gamepad finds it the same way.
        paddleItem = System.Array.Find(GetComponentsInChildren<DraggableItem>(true), item => item.Id == "Paddle");
        for (int i = 0; i < puckStuckPositions.Length; i++)
        {
            puckStuckPositions[i].position = transform.position;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (IsNewInitiation)
        {
            // Subscribed only on a new initiation, but removed on every disable.
            Canvas.willRenderCanvases += UpdatePanelPostion;
        }
        if (puckRigidbody != null) //It didn't work when i had it in Awake
        {
            foreach (var stuck in puckStuckPositions)
            {
                // A puck found exactly on a stuck point is frozen: collider off, rotation locked
                // and all motion cleared, ready for the start check in FixedUpdate.
                if (isPuckInStuckZone(puck.transform.position, stuck.position))
                {
                    puck.GetComponent<Collider2D>().enabled = false;
                    puckRigidbody.freezeRotation = true;
                    puckRigidbody.velocity = Vector2.zero;
                    puckRigidbody.angularVelocity = 0;
                    puckRigidbody.rotation = 0;
                    puckRigidbody.position = stuck.position;

                }
            }

            SetupAchievementSO();
            // Runs on every enable that reaches this point.
            AchievementManager.UnlockNewAchievementStatic(achievementId);


            // A gamepad that was connected before the panel opened gets the same setup as one
            // connected later.
            if (GamepadCursor.WasGamepadConnected())
            {
                OnGamepadConnected();
            }

            GamepadCursor.OnGamepadConnectedCallback += OnGamepadConnected;
            GamepadCursor.OnGamepadDisconnectedCallback += OnGamepadDisconnected;
        }

        // Runs on every enable, outside the null check; integer Random.Range excludes its upper
        // bound, so the index runs from 0 to Length − 1.
        puckRigidbody.position = puckStuckPositions[Random.Range(0, puckStuckPositions.Length)].position;
    }

    private void OnDisable()
    {
        // Clearing the handle lets FixedUpdate start a fresh two-second wait once the panel is
        // enabled again.
        pursuePuckCoroutine = null;
        Canvas.willRenderCanvases -= UpdatePanelPostion;
        GamepadCursor.OnGamepadConnectedCallback -= OnGamepadConnected;
        GamepadCursor.OnGamepadDisconnectedCallback -= OnGamepadDisconnected;
    }

    bool isPuckInStuckZone(Vector2 puckPosition, Vector2 stuckPosition)
    {
        // Unity's Vector2 equality tolerates only tiny differences, so this is a same-point test.
        return puckPosition == stuckPosition;
    }

    void FixedUpdate()
    {
        if (!HasStarted)
        {
            // Play starts when the puck sits on one of the paddle's wouldable targets: every
            // target whose input should fire gets a press and then a release, the paddle item is
            // released, and the puck's collider and rotation are turned back on.
            foreach (var would in playerPaddle.GetComponentsInChildren<IsWouldableInteractionTarget>())
            {
                if (isPuckInStuckZone(puck.transform.position, would.transform.position))
                {

                    List<Core.API.InteractionShouldInputData> legalTargetsShouldInputs = Core.API.InteractionEvaluator.EvaluateLegalTargetsShouldInputs(playerPaddle.GetComponentsInChildren<IsWouldableInteractionTarget>());
                    foreach (var legal in legalTargetsShouldInputs)
                    {
                        if (!legal.inputShouldFire)
                        {
                            continue;
                        }

                        if (legal.interactionTarget.gameObject.GetComponent<IsWouldableInteractionTarget>() != null)
                        {
                            legal.interactionTarget.gameObject.GetComponent<IsWouldableInteractionTarget>().HandleWoulding(Core.API.WouldingType.Pressed);
                            legal.interactionTarget.gameObject.GetComponent<IsWouldableInteractionTarget>().HandleWoulding(Core.API.WouldingType.NotPressed);
                        }
                    }
                    ChangePaddleState(false);
                    puck.GetComponent<Collider2D>().enabled = true;
                    puckRigidbody.freezeRotation = false;
                    HasStarted = true;
                }
            }
        }

        CheckWinCondition();
        // CheckWinCondition just above may have set inAIGoal; handling it snaps the paddle, turns
        // the puck off through isGoal and, six seconds later, parks the puck below the AI paddle.
        if (inAIGoal)
        {
            ChangePaddleState(true);
            hasPlayedGoalSfx = true;
            isGoal = true;
            inAIGoal = false;
            coroutine = (FreezePuckAfterDelay());
            StartCoroutine(coroutine);


        }
        // Starts a two-second wait coroutine when none is running and keeps it.
        if (pursuePuckCoroutine == null)
        {
            pursuePuckCoroutine = StartCoroutine(WaitToPursuePuck());
        }
        puck.GetComponent<Collider2D>().enabled = !isGoal;

        // The AI's default target is its starting place; it is replaced only when the puck is near
        // enough.
        targetPosition = aiStartingPosition.transform.position;
        foreach (var stuck in puckStuckPositions)
        {
            // Each step, the point 10 units below the puck is measured against every stuck point,
            // and within 15 units the puck is moved to the world origin. Example: a puck 12 units
            // above a stuck point gives a distance of 2, so it is moved.
            puckPos = puckRigidbody.position - new Vector2(0, 10);
            if (Vector2.Distance(stuck.position, puckPos) < 15f)
            {
                puckRigidbody.position = Vector3.zero;
            }
        }

        //Move towards the puck if within number
        if (pursuePuckCoroutine != null)
        {
            if (Vector3.Distance(puck.transform.position, AIPaddle.transform.position) < proximityThresholdToPuck && !isGoal)
            {
                // Aims 15 units below the puck.
                targetPosition = puck.transform.position - new Vector3(0, 15f, 0);

                targetPosition.x = Mathf.Clamp(targetPosition.x, maxPlayableBoundaryX, minPlayableBoundaryX);
                targetPosition.y = Mathf.Clamp(targetPosition.y, minPlayableBoundaryY, maxPlayableBoundaryY);

            }

        }
        else
        {
            isGoal = false;
        }
        targetPosition.x = Mathf.Clamp(targetPosition.x, maxPlayableBoundaryX, minPlayableBoundaryX);
        targetPosition.y = Mathf.Clamp(targetPosition.y, minPlayableBoundaryY, maxPlayableBoundaryY);



        // Inside FixedUpdate, Time.deltaTime equals the fixed step. With aiMovementSpeed 5 and a
        // 0.02 s step, the paddle covers 10% of the remaining gap per step; Lerp caps the factor
        // at 1.
        Vector2 newPosition = Vector2.Lerp(aiRigidbody.position, targetPosition, aiMovementSpeed * Time.deltaTime);

        aiRigidbody.MovePosition(newPosition);

        aiCollider.enabled = boundaryCollider.enabled;
        playerCollider.enabled = boundaryCollider.enabled;

    }

    /// <summary>
    /// Waits six seconds, then places the puck 15 units below the AI paddle with all motion
    /// cleared.
    /// </summary>
    private IEnumerator FreezePuckAfterDelay()
    {
        yield return new WaitForSeconds(6f);
        puck.transform.position = AIPaddle.transform.position - new Vector3(0, 15, 0);

        puckRigidbody.velocity = Vector2.zero;
        puckRigidbody.angularVelocity = 0;
        puckRigidbody.rotation = 0;
    }

    /// <summary>
    /// The puck in the goal on the AI's side (the goal trigger nearest the AI's starting place) is
    /// the player's goal: the game is won.
    /// </summary>
    private void CheckWinCondition()
    {
        if (isGoal || inAIGoal)
            return;

        // A trigger counts when the puck's position, converted into the trigger's local space,
        // lies inside its rect.
        foreach (RectTransform goal in goalTriggers)
        {
            if (!goal.rect.Contains(goal.InverseTransformPoint(puck.transform.position)))
                continue;

            // If any other trigger is strictly closer to the AI's start, the method returns
            // without checking further triggers. Example: with triggers 40 and 300 units from the
            // start, a puck in the 40 one wins and a puck in the 300 one returns.
            float toAI = Vector2.Distance(goal.position, aiStartingPosition.position);
            foreach (RectTransform other in goalTriggers)
            {
                if (Vector2.Distance(other.position, aiStartingPosition.position) < toAI)
                    return;
            }

            // The early return at the top stops repeat completions while isGoal or inAIGoal is
            // set.
            inAIGoal = true;
            CompleteTask();
            return;
        }
    }

    public void ChangePaddleState(bool grabbed)
    {
        // Both branches first snap the paddle object to its parent's position; with false, the
        // draggable paddle item also becomes a child of the paddle object.
        if (grabbed)
        {
            playerPaddle.transform.position = playerPaddle.transform.parent.position;
            paddleItem.GameObject.transform.parent = paddleItem.GameObject.transform.parent;
            return;
        }

        playerPaddle.transform.position = playerPaddle.transform.parent.position;



        paddleItem.GameObject.transform.parent = playerPaddle.transform;
    }

    /// <summary>
    /// Its only effect is clearing the handle after two seconds, so FixedUpdate starts another
    /// wait.
    /// </summary>
    private IEnumerator WaitToPursuePuck()
    {
        yield return new WaitForSeconds(2);
        pursuePuckCoroutine = null;
    }

    public void OnGamepadConnected()
    {
        if (GamepadCursor.Instance == null) return;
        Cursor.visible = false;

        // While nothing is being dragged, the paddle item is looked up again among active
        // children; if several have Id "Paddle", the last one wins.
        if (currentDragging == null || currentDragging.GameObject == null)
        {
            DraggableItem[] children = gameObject.GetComponentsInChildren<DraggableItem>();

            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].Id == "Paddle")
                {
                    paddleItem = children[i];
                }
            }
        }

        // Parenting the item under the paddle object and moving the cursor onto it, plus the
        // cursor offset, makes the gamepad start from the paddle.
        paddleItem.GameObject.transform.parent = playerPaddle.transform;

        GamepadCursor.Instance.MoveCursorTo(paddleItem.GameObject.transform.position + (Vector3)GamepadCursor.Instance.cursorOffset);
    }

    public void OnGamepadDisconnected(bool closingPanel)
    {

    }

    public void OnGamepadUpdate()
    {
        GamepadCursor.Instance.SetPanelTracker(transform.position, transform.parent);

        if (currentDragging == null || currentDragging.GameObject == null)
        {
            DraggableItem[] children = gameObject.GetComponentsInChildren<DraggableItem>();

            for (int i = 0; i < children.Length; i++)
            {
                if (children[i].Id == "Paddle")
                {
                    paddleItem = children[i];
                }
            }
        }

        // Each gamepad update puts the paddle item at the cursor plus its offset, then snaps the
        // paddle object back to its parent's position.
        Vector3 targetPosition = GamepadCursor.Instance.transform.position + (Vector3)GamepadCursor.Instance.cursorOffset;
        paddleItem.GameObject.transform.position = targetPosition;

        playerPaddle.transform.position = playerPaddle.transform.parent.position;
    }

}
