/*
 * Runs an egg-throwing task against a statue target. OnEnable resets the egg, crosshair and
 * counters, and sends game messages that record progress, adjust UI buttons and rename a puzzle
 * section. FireEgg either aims or throws: with the left stick, a first press shows a crosshair
 * that Update sweeps up and down, and a throw tweens the egg to the throw line before EvaluateHit
 * picks HitTarget or MissTarget. A hit ends the task through either a mask animation panel or the
 * finish message and CompleteTask. Each miss plays a short fall, and the third miss moves on to a
 * needle placement panel. When theme.eagletonMask is set, a throw skips scoring and moves to the
 * mask placement panel instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using Messaging;
using Prefabs.UI.Task_Panels.Carnival;

public partial class EggStatue_IO : TaskPanel
{
    [Header("References")]
    [SerializeField] private GameObject crosshair; //Gamepad crosshair
    [SerializeField] private Transform target; //The actual target, positioned behind the throw line
    [SerializeField] private Image egg; //The egg sprite.
    [SerializeField] private Sprite[] eggSplatSprites;

    [System.Serializable]private struct EggSplat // Store the splat and its broken shells as a single unit
    {
        public Image splat; // The splat image
        public Image[] brokenShells; // Array of broken shell images
    }
    [Header("Values")]
    [SerializeField] private byte eggSplatRandomRange; // Range for randomizing egg splat numbers. Inclusive.
    [SerializeField] private Vector2[] eggShellStartPositions; // Start position for each egg shell
    [SerializeField] private Vector3[] eggShellVelocity; // Velocity for each egg shell
    [SerializeField] private Vector3 eggVelocity; // Velocity for egg

    [SerializeField] private AnimationCurve throwingCurve; //Rise from bottom of screen to throwline
    [SerializeField] private AnimationCurve fallingCurve; //Fall from throwline to target

    [SerializeField] private EggSplat[] eggSplats; // Array of splats and their broken shells
    /// <summary>
    /// Index into eggSplats that both animations use; it starts at 0.
    /// </summary>
    private int currentEggSplat;

    /// <summary>
    /// Holds the egg's width after OnEnable and is set to 25 on each throw. In every animation it
    /// multiplies the egg and shell velocities.
    /// </summary>
    private float eggScale;

    /// <summary>
    /// Update uses the fractional part of this timer to pick which half of the crosshair sweep to
    /// draw.
    /// </summary>
    private float crosshairTime = 0; //Timer for the crosshair

    /// <summary>
    /// Set to 1 on each throw, 0 after a throw resolves and -1 after the third miss.
    /// </summary>
    private float cooldownTimer = 0; //How often the players can fire the egg

    private bool crosshairOnTarget;

    private int eggsHit = 0; //How many eggs have hit the target before they continue onto the next Task
    private int eggsMissed = 0; //How many eggs have been missed before the cooldown disappears.

    [SerializeField] private FastSFXGroup sfx;

    protected override void OnEnable()
    {
        // Plays the first sound of the group unless the task data holds prevent_click_sound set to
        // true. If the key is missing, the sound still plays.
        if (!TaskDataUtility.GetValue(taskData, "ClickSFXHelper.prevent_click_sound", out bool preventClickSFX) || !preventClickSFX)
        {
            AudioManager.GetInstance().PlaySound(sfx.sfxGroup[0].sfxName);
        }

        target.gameObject.SetActive(true);
        crosshairOnTarget = false;
        // The egg's spin is reset here without counting a hit.
        egg.transform.localEulerAngles = Vector3.zero;

        crosshairTime = 0;

        // The width is used for both sides of the egg's size so that it renders square. eggScale
        // keeps that width until a throw sets it to 25.
        this.eggScale = egg.rectTransform.sizeDelta.x;
        egg.rectTransform.sizeDelta = new Vector2(eggScale, eggScale);
        egg.transform.localScale = Vector3.one;
        egg.transform.localEulerAngles = Vector3.zero;
        crosshair.SetActive(false);

        cooldownTimer = 0;
        eggsHit = 0;
        eggsMissed = 0;
        // Factory message 7 is filled in as an ActionFlag naming QuillCoreSecured and sent
        // straight through the messaging system.
        var msg = Messaging.MessagingFactory.GetMessage(7);
        ((ActionFlag)msg).flagName = "QuillCoreSecured";
        Game.Messaging.MessagingSystem.Instance.SendGameMessage(msg);

        // A GET request for statueHandlePiecesCollected, answered through SendMessage. The UI
        // messages below go out only when its first response is the bool true.
        var handlePiecesCollected = Messaging.MessagingFactory.GetMessage(2);
        handlePiecesCollected.requestType = RequestType.GET;
        ((GetValue)handlePiecesCollected).valueName = "statueHandlePiecesCollected";
        handlePiecesCollected.SendMessage(this);

        if (handlePiecesCollected.responses.Length > 0 && handlePiecesCollected.responses[0] is bool collected && collected)
        {
            // The two parameter sets for uiMessage differ only in their fourth entry, which is
            // true when the task data is dialogue data with an id above zero.
            bool hadTask = false;
            var uiMessage = Messaging.MessagingFactory.GetMessage(200);
            uiMessage.requestType = RequestType.EXECUTE;
            ((UIMessage)uiMessage).componentName = "WeaponButton";
            var selectMessage = Messaging.MessagingFactory.GetMessage(200);
            selectMessage.requestType = RequestType.EXECUTE;
            ((UIMessage)selectMessage).componentName = "SelectGameObject";
            // The selection message follows the UI message in both cases.
            if (taskData is DialogueData t && t.id > 0)
            {
                ((UIMessage)uiMessage).parameters = new bool?[]
                {
                false, false, false,
                true, false,
                false, true, false,
                false, false, false, false, false
                };
                ((UIMessage)selectMessage).parameters = new bool?[]
                {
                    false, false, false, false, false, false, false, false, false, false, false, false, true
                };
                hadTask = true;
            }
            else
            {
                ((UIMessage)uiMessage).parameters = new bool?[]
                {
                false, false, false,
                false, false,
                false, true, false,
                false, false, false, false, false
                };
                ((UIMessage)selectMessage).parameters = new bool?[]
                {
                    false, false, false, false, false, false, false, false, false, false, false, false, true
                };
                hadTask = true;
            }
            uiMessage.SendMessage(this);
            if (hadTask)
            {
                selectMessage.SendMessage(this);
            }
        }

        // Queued rather than sent: through SectionChangeQueue, this rename marks the QuillFiring
        // section's LongRange puzzle as Secured.
        var renameMessage = Messaging.MessagingFactory.GetMessage(301);
        ((PuzzleStatusUpdateRename)renameMessage).section = "QuillFiring";
        ((PuzzleStatusUpdateRename)renameMessage).status = "Secured";
        ((PuzzleStatusUpdateRename)renameMessage).puzzle = "LongRange";
        Messaging.SectionChangeQueue.Instance.AddMessage(renameMessage);
    }

    private void Update()
    {
        if (crosshair.activeInHierarchy) //Only when the gamepad shows a crosshair
        {
            // With crosshairTime in 0..1, the first half raises the crosshair from y -120 (cos 0 *
            // -120) to about 0 near 0.5. At 0.5 it jumps to 120 (sin of half pi) and sinks to
            // about 19 at 0.95, where the timer resets and the crosshair snaps to the center. Its
            // x is gamepadTaskHelper.verticalMovement times 75.
            if (crosshairTime % 1 >= 0.5f) //From the top to the bottom
            {
                crosshair.transform.localPosition = new Vector3(
                    gamepadTaskHelper.verticalMovement * 75,
                    Mathf.Sin(crosshairTime * Mathf.PI) * 120,
                    0
                );
                if (crosshairTime % 1 >= 0.95f)
                {
                    crosshairTime = Mathf.Floor(crosshairTime);
                    crosshair.transform.localPosition = new Vector3(0, 0, 0);
                }
            }
            else //From the bottom to the top
            {
                crosshair.transform.localPosition = new Vector3(
                    gamepadTaskHelper.verticalMovement * 75,
                    Mathf.Cos(crosshairTime * Mathf.PI) * -120,
                    0
                );
            }
            crosshairTime += Time.deltaTime;
        }
        else if (cooldownTimer > 0)
        {
            // The throw cooldown runs down only while no crosshair is shown.
            cooldownTimer -= Time.deltaTime;
        }
    }

    public void FireEgg()
    {
        // Input is taken only while the egg's anchored y is below 0.
        if (egg.rectTransform.anchoredPosition.y < 0)
        {
            if (cooldownTimer <= 0 || crosshair.activeInHierarchy)
            {
                // The first stick press only aims: the crosshair appears at the egg's x on the
                // throw line, and the method returns.
                if (gamepadTaskHelper.leftStickActive && !crosshair.activeInHierarchy)
                {
                    crosshair.transform.position = new Vector3(
                        egg.rectTransform.position.x,
                        throwLine.transform.position.y,
                        crosshair.transform.position.z
                    );
                    crosshair.SetActive(true);
                    return;
                }
                else if ((!Input.GetMouseButtonDown(0) || crosshair.activeInHierarchy)
                    && (!gamepadTaskHelper.leftStickActive || !crosshair.activeInHierarchy))
                { return; }
                // Reaching this line needs either a mouse click this frame with no crosshair
                // shown, or an active stick with the crosshair shown; every other press returned
                // above. From here on, eggScale 25 scales every egg and shell velocity in the
                // animations.
                eggScale = 25;
                cooldownTimer = 1f; //Don't allow the players to fire when the egg is still moving towards the throwline
                // Past their last key, and before their first key, the curves hold their end
                // values instead of looping.
                throwingCurve.postWrapMode = WrapMode.Clamp;
                fallingCurve.preWrapMode = WrapMode.ClampForever;
                // The egg starts from the crosshair's position even on a mouse throw, where the
                // crosshair is hidden and stays wherever it was last.
                egg.transform.position = crosshair.transform.position;

                // With the eagleton mask theme the throw is not scored: the target hides, a paused
                // transition to the mask placement panel advances the task, camera control is
                // turned off and EggAnimation plays.
                if (theme.eagletonMask)
                {
                    target.gameObject.SetActive(false);
                    
                    var nextTask = Messaging.MessagingFactory.GetMessage(201);
                    ((UITransitionMessage)nextTask).panelName = "Eagleton Mask Placement Panel";
                    ((UITransitionMessage)nextTask).progressTask = true;
                    ((UITransitionMessage)nextTask).option = 1;
                    ((UITransitionMessage)nextTask).paused = true;
                    nextTask.SendMessage(this);

                    var disableCameraMovement = Messaging.MessagingFactory.GetMessage(215);
                    ((ControlInputMessage)disableCameraMovement).controlState = false;
                    disableCameraMovement.SendMessage(this);
                    StartCoroutine(EggAnimation());
                }
                else
                {
                    // Otherwise the egg rises to local y 0 in 0.2 s along throwingCurve, and
                    // EvaluateHit runs once the tween ends.
                    var sequence = LeanTween.sequence(true);
                    sequence.append(LeanTween.moveLocalY(egg.gameObject, 0, 0.2f)
                    .setEase(throwingCurve));
                    sequence.append(EvaluateHit);
                }
                sfx.PlayRandomSound();
            }
        }
        // Each call with the stick active moves the crosshair by the stick movement times 10.5,
        // whether or not a throw happened.
        if (gamepadTaskHelper.leftStickActive)
        {
            crosshair.transform.Translate(gamepadTaskHelper.leftStickMovement * 10.5f);
        }
    }

    private void EvaluateHit()
    {
        // A hit needs all three conditions: crosshair and target at the same rounded x, the egg
        // within 40 units of the target, and the left stick active. A throw made while the stick
        // is inactive therefore counts as a miss.
        if (Mathf.Round(crosshair.transform.position.x) == Mathf.Round(target.transform.position.x)
            && Vector2.Distance(
                egg.transform.position,
                target.transform.position
            ) < 40
            && gamepadTaskHelper.leftStickActive)
        {
            HitTarget();
        }
        else
        {
            MissTarget();
        }
        // The music stops after either outcome.
        AudioManager.GetInstance().StopMusic();
    }

    private void HitTarget()
    {
        if (egg.transform.localEulerAngles.z < 360)
        {
            egg.transform.localEulerAngles = new Vector3(
                0,
                0,
                egg.transform.localEulerAngles.z + 360
            );
        }
        else
        {
            egg.transform.localEulerAngles = new Vector3(
                0,
                0,
                egg.transform.parent.localEulerAngles.z
            );
        }
        target.gameObject.SetActive(false);
        eggsHit++;
        // A single hit is enough to end the task.
        if (eggsHit >= 1)
        {
            var hideMask = Messaging.MessagingFactory.GetMessage(104);
            Game.Messaging.MessagingSystem.Instance.SendGameMessage(hideMask);

            var maskFalloff = Messaging.MessagingFactory.GetMessage(2);
            maskFalloff.requestType = RequestType.GET;
            ((GetValue)maskFalloff).valueName = "maskFallOff";
            maskFalloff.SendMessage(this);

            var slides = Messaging.MessagingFactory.GetMessage(0);
            slides.requestType = RequestType.GET;
            ((PuzzleStatusQuery)slides).section = "QuillFiring";
            ((PuzzleStatusQuery)slides).puzzle = "QuillKleptoClue";
            slides.SendMessage(this);

            // A missing or non-bool first reply counts as false. The puzzle status is read as an
            // int and counts only when it is above 1.
            bool maskAlreadyFellOff = maskFalloff.responses?.Length > 0 && maskFalloff.responses[0] is bool b && b;
            bool hasClimbersClaw = slides.responses?.Length > 0 && (int)slides.responses[0] > 1;

            // The mask animation plays only once: maskFallOff is set true right after it, so a
            // later hit takes the finish path, which sends factory message 100 and completes the
            // task.
            if (!maskAlreadyFellOff && hasClimbersClaw)
            {
                var maskAnimation = Messaging.MessagingFactory.GetMessage(201);
                ((UITransitionMessage)maskAnimation).panelName = "Assassin Mask Falloff Animation Panel";
                ((UITransitionMessage)maskAnimation).progressTask = true;
                ((UITransitionMessage)maskAnimation).option = 1;
                ((UITransitionMessage)maskAnimation).paused = true;
                maskAnimation.SendMessage(this);

                var maskFallOffMessage = Messaging.MessagingFactory.GetMessage(300);
                ((SetValue)maskFallOffMessage).valueName = "maskFallOff";
                ((SetValue)maskFallOffMessage).setValue = true;
                maskFallOffMessage.SendMessage(this);
                return;
            }
            else
            {
                var finishMessage = Messaging.MessagingFactory.GetMessage(100);
                Game.Messaging.MessagingSystem.Instance.SendGameMessage(finishMessage);
                CompleteTask();
                return;
            }
        }
        crosshairTime = 0;
        cooldownTimer = 0;
        StartCoroutine(ThrowAnimation());

    }

    private void MissTarget()
    {
        egg.rectTransform.anchoredPosition = new Vector2(
            egg.rectTransform.sizeDelta.x * -2, //Out of the egg statue's bounds.
            throwLine.rectTransform.anchoredPosition.y
        );
        // eggsMissed is what MissAnimation checks, and the third miss ends the throwing.
        eggsMissed++;
        StartCoroutine(MissAnimation());
    }

    /// <summary>
    /// For one second the shell start points rise by their velocities while the egg flies and spins
    /// at 360 degrees per second. The egg is then hidden by zero scale, and the current splat and
    /// its shells are placed where the egg ended before PlayEggSplat runs.
    /// </summary>
    private IEnumerator ThrowAnimation()
    {
        float time = 0;
        while (time < 1)
        {
            // The loop assumes four shells, so eggShellStartPositions, eggShellVelocity and each
            // brokenShells array need at least four entries.
            for (int i = 0; i < 4; i++)
            {
                // The start points are updated in place and keep these values after the animation
                // ends.
                eggShellStartPositions[i] = new Vector2(
                    eggShellStartPositions[i].x,
                    eggShellStartPositions[i].y + eggShellVelocity[i].y * Time.deltaTime * eggScale
                );
            }

            // For example, with eggScale 25 and an eggVelocity of (0, 8, 0), the egg moves 200
            // units per second.
            egg.transform.localPosition += eggVelocity * eggScale * Time.deltaTime;
            egg.transform.localEulerAngles += new Vector3(0, 0, 360) * Time.deltaTime;
            time += Time.deltaTime;
            yield return null;
        }
        EggSplat currentSplat = eggSplats[currentEggSplat];
        egg.transform.localScale = Vector3.zero;
        currentSplat.splat.transform.localPosition = egg.transform.localPosition;
        for (int i = 0; i < 4; i++)
        {
            currentSplat.brokenShells[i].transform.localPosition = eggShellStartPositions[i];
        }

        StartCoroutine(PlayEggSplat(currentSplat));
    }

    /// <summary>
    /// Runs the same flight as ThrowAnimation for half as long. It places the splat and shells
    /// without calling PlayEggSplat, then handles the third miss.
    /// </summary>
    private IEnumerator MissAnimation()
    {
        float time = 0;
        while (time < 0.5f)
        {
            for (int i = 0; i < 4; i++)
            {
                eggShellStartPositions[i] = new Vector2(
                    eggShellStartPositions[i].x,
                    eggShellStartPositions[i].y + eggShellVelocity[i].y * Time.deltaTime * eggScale
                );
            }

            egg.transform.localPosition += eggVelocity * eggScale * Time.deltaTime;
            egg.transform.localEulerAngles += new Vector3(0, 0, 360) * Time.deltaTime;
            time += Time.deltaTime;
            yield return null;
        }
        EggSplat currentSplat = eggSplats[currentEggSplat];
        egg.transform.localScale = Vector3.zero;
        currentSplat.splat.transform.localPosition = egg.transform.localPosition;
        for (int i = 0; i < 4; i++)
        {
            currentSplat.brokenShells[i].transform.localPosition = eggShellStartPositions[i];
        }

        time = 0;
        // From the third miss on, the egg moves for up to a second at 1500 units per second toward
        // a y of minus twice its width.
        while (eggsMissed > 2 && time < 1)
        {
            egg.transform.localPosition = Vector2.MoveTowards(
            egg.transform.localPosition,
            new Vector2(
                egg.transform.localPosition.x,
                egg.rectTransform.sizeDelta.x * -2
                ),
            1500 * Time.deltaTime);
            time += Time.deltaTime;
            yield return null;
        }
        // The third miss hides the target and the egg, hides the mask and moves to the needle
        // placement panel. A cooldown of -1 still passes FireEgg's check of at or below zero.
        if (eggsMissed > 2)
        {
            target.gameObject.SetActive(false);
            egg.gameObject.SetActive(false);
            var hideMask = Messaging.MessagingFactory.GetMessage(104);
            Game.Messaging.MessagingSystem.Instance.SendGameMessage(hideMask);

            var maskAnimationNeedle = Messaging.MessagingFactory.GetMessage(201);
            ((UITransitionMessage)maskAnimationNeedle).panelName = "Eagleton Needle Placement Panel";
            ((UITransitionMessage)maskAnimationNeedle).progressTask = true;
            ((UITransitionMessage)maskAnimationNeedle).option = 1;
            ((UITransitionMessage)maskAnimationNeedle).paused = true;
            maskAnimationNeedle.SendMessage(this);

            cooldownTimer = -1;
        }
        else
        {
            cooldownTimer = 0;
        }
        target.gameObject.SetActive(true);
        // Resets the egg spin without counting a hit.
        egg.transform.localEulerAngles = Vector3.zero;
        egg.transform.localScale = Vector3.one;
    }

    private IEnumerator PlayEggSplat(EggSplat eggSplat)
    {
        eggSplat.splat.gameObject.SetActive(true);
        float time = 0;
        while (time < 0.5f)
        {
            // The scale grows by 1 + 1.2 * dt each frame, which compounds to about 1.8 times (e to
            // the 0.6) over the half second.
            eggSplat.splat.transform.localScale *= 1 + (Time.deltaTime * 1.2f);
            for (int i = 0; i < 4; i++)
            {
                eggSplat.brokenShells[i].transform.localPosition =
                    eggSplat.brokenShells[i].transform.localPosition +
                    (eggShellVelocity[i] * eggScale * Time.deltaTime);
                // Shell alpha drops by 2.5 per second, which is 1.25 over the half second, so
                // shells that start fully opaque are transparent before the loop ends.
                eggSplat.brokenShells[i].color = new Color
                (
                    eggSplat.brokenShells[i].color.r,
                    eggSplat.brokenShells[i].color.g,
                    eggSplat.brokenShells[i].color.b,
                    eggSplat.brokenShells[i].color.a - (Time.deltaTime * 2.5f)
                );
            }
            time += Time.deltaTime;
            yield return null;
        }
        time = 0;
        while (time < 0.25f)
        {
            // The splat loses 4 alpha per second, so a fully opaque splat reaches about 0 in the
            // 0.25 s before it is deactivated.
            eggSplat.splat.color = new Color
            (
                eggSplat.splat.color.r,
                eggSplat.splat.color.g,
                eggSplat.splat.color.b,
                eggSplat.splat.color.a - (Time.deltaTime * 4)
            );
            time += Time.deltaTime;
            yield return null;
        }
        eggSplat.splat.gameObject.SetActive(false);
    }
}
