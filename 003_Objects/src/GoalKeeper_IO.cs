/*
 * Runs a goalkeeper minigame panel in which shooter figures fire pooled bullets at target buttons
 * while keeper figures jump toward whichever target the player highlights with a pointer or a
 * gamepad stick. On enable, Initialize builds a bullet pool sized to the shooter list. LaunchShot
 * pairs a shooter, a keeper, a bullet and a target for each shot into a CoroutineData and runs
 * C_Shot and C_KeeperMove for it. The shared shotCoroutines list is what OnTargetSelect retargets
 * and what OnCoroutineEnd drains; once it is empty, interactions lock and the unselected targets
 * fade. Clean, run on disable or gamepad disconnect, destroys the pool, stops pending shots and
 * hides every entity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Prefabs.UI.Task_Panels.Bonus;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class GoalKeeper_IO : TaskPanel, GamepadTaskHelper.IGamepadTask
{
#pragma warning disable 0649

    /// <summary>
    /// Keeper and shooter animators are driven with the same trigger strings, so both controllers
    /// must define "Action" and "End" triggers.
    /// </summary>
    private const string CST_ANIM_TRIGGER_KEEPER_ACTION = "Action";
    private const string CST_ANIM_TRIGGER_KEEPER_END = "End";
    private const string CST_ANIM_TRIGGER_SHOOTER_ACTION = "Action";
    private const string CST_ANIM_TRIGGER_SHOOTER_END = "End";

    [Header("General"), Separator("Refs")]
    [SerializeField] private GamepadTaskHelper gamepadHelper = null;
    [SerializeField] private Transform maskTransform = null;
    [SerializeField] private AudioClip[] sfx = null;
    [SerializeField] private AudioSource loopingAudioSource = null;
    /// <summary>
    /// Stick magnitude threshold for the gamepad, kept alongside lastStickValue and
    /// leftStickAction.
    /// </summary>
    [SerializeField] private float deadzoneGamepad = 0.6f;

    [Header("Keeper")]
    [SerializeField] private List<Entity> keepers = null;
    [SerializeField] private KeeperTargetButton[] targets = null;
    [Header("Shooters")]
    [SerializeField] private List<Entity> shooters = null;
    [Header("Bullets")]
    [SerializeField] private Transform bulletsParent = null;
    [SerializeField] private GameObject bulletPrefab = null;

    [Separator("Tweaks")]
    [SerializeField] private float endMoveFadeOutDuration = 0.2f;
    [SerializeField] private Transform goalCenterPoint = null;
    /// <summary>
    /// Random pre-shot delay range in seconds, limited to 0–5 by the attribute; LaunchShot draws
    /// one base delay from it per volley.
    /// </summary>
    [Header("Shot"), SerializeField, MinMaxRange(0f, 5f)] private MinMaxRange delayToShoot = default;

    /// <summary>
    /// The shot style tweaks below are handed once to each pooled bullet in Initialize, so editing
    /// them at runtime only affects bullets created afterwards.
    /// </summary>
    [Space, SerializeField] private float shotStyle_Curve_factor = 0;

    [Space, SerializeField] private float shotStyle_Wiggle_frequency = 0;
    [SerializeField] private float shotStyle_Wiggle_amplitude = 0;

    [Space, SerializeField] private float shotStyle_Loop_radius = 0;
    [SerializeField, Min(1)] private int shotStyle_Loop_count = 0;

    [Space, SerializeField] private Vector2 bulletMaxSize = default;

    /// <summary>
    /// Flight duration range in seconds; its upper bound also scales the extra stagger added to
    /// every shot after the first.
    /// </summary>
    [SerializeField, MinMaxRange(0f, 5f)] private MinMaxRange shotDuration = default;

    /// <summary>
    /// Weighted pool of trajectory styles; each entry's Frequency is its relative weight in
    /// LaunchShot's random pick.
    /// </summary>
    [SerializeField] private ShootStyle[] shootStyles = null;
    [Header("Keeper")]
    [SerializeField] private Color keeperUnselectedTargetColor = Color.white;
    [SerializeField] private Color keeperSelectedTargetColor = Color.white;
    [SerializeField] private float keeperMoveCurveFactor = 0.25f;
    [SerializeField] private float keeperMoveDuration = 0.25f;
    [SerializeField] private AnimationCurve keeperMoveAnimationCurve = null;
    /// <summary>
    /// Pooled bullets, one per shooter, created lazily in Initialize and set back to null by Clean
    /// so the next enable rebuilds them.
    /// </summary>
    private List<GoalKeeper_IO_Bullet> bulletsPool = null;
    /// <summary>
    /// Round-robin cursors for the bullet, keeper and shooter pools; each wraps with modulo on its
    /// pool's count.
    /// </summary>
    private int currentBulletIndex = 0;
    private int currentKeeperIndex = 0;
    private int currentShooterIndex = 0;
    /// <summary>
    /// Last highlighted target; FadeTargets spares it, and OnTargetSelect uses it to skip
    /// re-highlighting the same target.
    /// </summary>
    private KeeperTargetButton lastSelectedTarget = null;
    /// <summary>
    /// Active shot bundles, sorted by ShotDelay after LaunchShot; entries are removed as each shot
    /// ends.
    /// </summary>
    private List<CoroutineData> shotCoroutines = null;

    /// <summary>
    /// Set once the last shot finishes, so later pointer or gamepad selections and clicks are
    /// ignored; Initialize clears it.
    /// </summary>
    private bool lockInteractions = false;
    private Vector2 lastStickValue = Vector2.zero;
    private InputAction leftStickAction;
#pragma warning restore 0649


    protected override void Awake()
    {
        base.Awake();

        // FindAction on an input action asset returns null when no action has that name.
        leftStickAction = ReInput.playerInput.actions.FindAction("LeftAxisX");

        // When the player is the goalkeeper, touch triggers are not wired here.
        if (MinigameBonus.Instance)
            if (MinigameBonus.Instance.IsPlayingAsGoalkeeper)
                return;

        //Setup touch input.
        foreach ( KeeperTargetButton target in targets )
        {
            // Replacing the trigger list drops any entries set in the inspector, so each target
            // ends with exactly one click entry and one enter entry.
            target.Button.triggers = new List<EventTrigger.Entry>();

            EventTrigger.Entry pointerClickEntry = new EventTrigger.Entry();
            pointerClickEntry.eventID = EventTriggerType.PointerClick;
            // A click on any target finishes the task through OnTargetLock, whichever target it
            // is.
            pointerClickEntry.callback.AddListener((_abstractEventdata) => OnTargetLock());
            target.Button.triggers.Add(pointerClickEntry);

            EventTrigger.Entry pointerEnterEntry = new EventTrigger.Entry();
            pointerEnterEntry.eventID = EventTriggerType.PointerEnter;
            // The foreach variable is captured per iteration, so each enter handler resolves its
            // own target's index.
            pointerEnterEntry.callback.AddListener((_abstractEventdata) => OnTargetSelect(Array.IndexOf(targets, target)));
            target.Button.triggers.Add(pointerEnterEntry);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        // Same goalkeeper-mode early exit as Awake; gamepad setup and Initialize are skipped in
        // that case.
        if (MinigameBonus.Instance)
            if (MinigameBonus.Instance.IsPlayingAsGoalkeeper)
                return;

        bool l_gamepadIsConnected = Gamepad.current != null;

        gamepadHelper.enabled = l_gamepadIsConnected;

        // Indexes 0 to 2 are addressed directly, so the targets array needs at least three
        // entries.
        targets[2].Button.EnableGamepad(l_gamepadIsConnected, 2);
        targets[0].Button.EnableGamepad(l_gamepadIsConnected, 0);
        targets[1].Button.EnableGamepad(l_gamepadIsConnected, 1);

        // Runs after the gamepad state is set, so the first selection can go through
        // gamepadHelper.
        Initialize();
    }

    private void OnDisable()
    {
        Clean();
    }

    private void Initialize()
    {
        lockInteractions = false;

        // The pool and entity reset happen only while bulletsPool is null, i.e. on the first
        // enable or after Clean.
        if (bulletsPool == null)
        {
            // Bullets
            bulletsPool = new List<GoalKeeper_IO_Bullet>();
            // One bullet per shooter, so a volley can never have more bullets in flight than there
            // are shooters.
            for (int i = 0; i < shooters.Count; i++)
            {
                GameObject bulletGO = Instantiate(bulletPrefab, bulletsParent);

                GoalKeeper_IO_Bullet bullet = bulletGO.GetComponent<GoalKeeper_IO_Bullet>();

                bullet.Init(maskTransform, sfx, goalCenterPoint.localPosition, bulletMaxSize, shotStyle_Curve_factor, shotStyle_Wiggle_frequency, shotStyle_Wiggle_amplitude, shotStyle_Loop_radius, shotStyle_Loop_count, loopingAudioSource);
                bullet.Disable();

                bulletsPool.Add(bullet);
            }

            // Entities
            foreach (Entity shooter in shooters)
                shooter.Disable();
            foreach (Entity keeper in keepers)
                keeper.Disable();
        }

        // Delays the progress bar call by 1/60 s, about one frame at 60 fps, so it runs after this
        // enable has completed.
        DOVirtual.DelayedCall(1.0f / 60, () => ProgressBar.Current.BonusOnSelfTaskNext());
    }

    private void Clean()
    {
        // Errors while disabling target buttons are logged instead of thrown, so the remaining
        // cleanup still runs.
        try
        {
            foreach (KeeperTargetButton target in targets)
                target.Button.enabled = false;
        }
        catch (Exception e)
        {
            LoggerHelper.LogException(e);
        }

        // Shot coroutines and entities are reset only when a pool exists; a second Clean in a row
        // does nothing beyond disabling the buttons.
        if (bulletsPool != null)
        {
            // Bullets
            for (int i = 0; i < bulletsPool.Count; i++)
            {
                Destroy(bulletsPool[i].gameObject);
            }
            bulletsPool.Clear();
            bulletsPool = null;

            if (shotCoroutines != null)
            {
                for (int i = 0; i < shotCoroutines.Count; i++)
                {
                    CoroutineData coroutineData = shotCoroutines[i];
                    foreach (Coroutine coroutine in coroutineData.Coroutines)
                    {
                        // Stopping both the shot and the keeper coroutine stops the shot from
                        // ending normally, so OnCoroutineEnd and FadeTargets are not reached for
                        // these shots.
                        StopCoroutine(coroutine);
                    }
                }

                shotCoroutines.Clear();
            }

            shooters.ForEach(_s => _s.Disable());
            keepers.ForEach(_k => _k.Disable());
        }
    }

    private void LaunchShot()
    {
        int shooterNumber = targets.Length;
        // The tween changes shooterNumber over one second, but the loop below reads it at once, so
        // the volley has targets.Length shots.
        DOTween.To(() => shooterNumber, _s => shooterNumber = _s, 1, 1f);

        gamepadHelper.GamepadSelectedItem = targets[0];

        // One base delay is shared by the whole volley; later shots add to it.
        float delay = UnityEngine.Random.Range(delayToShoot.XAsFloat, delayToShoot.YAsFloat);

        // A new list replaces any earlier one, so bundles from a previous volley are no longer
        // reachable for retargeting.
        shotCoroutines = new List<CoroutineData>();

        for (int i = 0; i < shooterNumber; i++)
        {
            Entity shooter = GetNextShooter();

            // GetNextKeeper can return null when all keepers are in use; the null-conditional
            // keeps Enable from being called on it.
            Entity keeperToMove = GetNextKeeper();
            keeperToMove?.Enable();
            shooter.Enable();

            // The first shot fires after the base delay and later ones are staggered after it.
            // Example: delay 1.2, max duration 2, random 0.75 gives 1.2 + 1.5 = 2.7 s.
            float shotDelay = i == 0 ? delay : delay + UnityEngine.Random.Range(0.5f, 1f) * this.shotDuration.YAsFloat;
            float shotDuration = UnityEngine.Random.Range(this.shotDuration.XAsFloat, this.shotDuration.YAsFloat);

            // Shot i is aimed at target i, so each target receives exactly one bullet per volley.
            KeeperTargetButton target = targets[i];

            GoalKeeper_IO_Bullet bullet = GetNextBullet();
            bullet.Enable(target.RectVisual.position, shotDelay, shotDuration);


            // The default Line style is used when the list is empty or no entry is picked.
            ShootStyle shootStyle = ShootStyle.Default();
            if (shootStyles != null && shootStyles.Length > 0)
            {
                // Choose random shoot style from random value
                float shootStylesFreqSum = 0f;
                for (int g = 0; g < shootStyles.Length; g++)
                {
                    shootStylesFreqSum += shootStyles[g].Frequency;
                }

                // Weighted pick: with frequencies 50, 30 and 20, the sum is 100, and a roll of 65
                // passes 50, reaches 80 and selects the second style. If all weights are 0, the
                // roll is 0 and the first style matches.
                float randomValue = UnityEngine.Random.Range(0f, shootStylesFreqSum);
                float currentShootStylesFreqSum = 0f;
                for (int g = 0; g < shootStyles.Length; g++)
                {
                    currentShootStylesFreqSum += shootStyles[g].Frequency;

                    if (randomValue <= currentShootStylesFreqSum)
                    {
                        shootStyle = shootStyles[g];
                        break;
                    }
                }
            }

            CoroutineData coroutineData = new CoroutineData(keeperToMove, target, shooter, bullet, shotDelay, shotDuration, shootStyle);

            // Both coroutines are recorded on the bundle so OnCoroutineEnd and Clean can stop them
            // together.
            Coroutine coroutine = StartCoroutine(C_Shot(coroutineData));
            coroutineData.Coroutines.Add(coroutine);
            coroutine = StartCoroutine(C_KeeperMove(this.keeperMoveDuration, coroutineData));
            coroutineData.Coroutines.Add(coroutine);

            shotCoroutines.Add(coroutineData);
        }

        // Sorts by ascending ShotDelay, so the first-fired shot comes first; the first shot always
        // has the smallest delay, since the others add a positive offset.
        shotCoroutines.Sort(new CoroutineDataComparer());
    }

    private IEnumerator C_Shot(CoroutineData _data)
    {

        float elapsed = 0;
        _data.Shooter.Animator.SetTrigger(CST_ANIM_TRIGGER_SHOOTER_ACTION);
        // Waits until the shooter animator is in, or transitioning to, a "Shoot" state on layer 0
        // before counting the delay.
        yield return new WaitUntil(() => _data.Shooter.Animator.GetCurrentAnimatorStateInfo(0).IsName("Shoot") ||
                                            _data.Shooter.Animator.GetNextAnimatorStateInfo(0).IsName("Shoot"));

        // Wait shoot delay
        while (elapsed <= _data.ShotDelay)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Shot start VFX
        _data.Bullet.Shot(_data.Target.ReflectNormal, _data.ShootStyle);

        elapsed = 0;
        yield return new WaitForSeconds(0.1f);
        // The end trigger is set 0.1 s after the bullet is launched, letting the shot pose show
        // briefly.
        _data.Shooter.Animator.SetTrigger(CST_ANIM_TRIGGER_SHOOTER_END);

        yield return new WaitForSeconds(1);
        // Hides the shooter only once its animator has reached or is entering "Idle", at least one
        // second after the end trigger.
        yield return new WaitUntil(() => _data.Shooter.Animator.GetCurrentAnimatorStateInfo(0).IsName("Idle") ||
                                    _data.Shooter.Animator.GetNextAnimatorStateInfo(0).IsName("Idle"));

        _data.Shooter.Disable();

        // Wait shoot duration
        elapsed = 0f;
        // Keeps the shot alive for its flight duration after the shooter is hidden, then finishes
        // without a loss flag.
        while (elapsed <= _data.ShotDuration)
        {
            elapsed += Time.deltaTime;
            yield return null;
        }

        // Shot VFX End
        yield return StartCoroutine(C_BounceBullet(0.1f, false, _data));
    }

    private IEnumerator C_WaitInput(CoroutineData _data)
    {
        float endTime = _data.GetEndTime();

        while (endTime >= Time.time)
        {
            // Any mouse press or active touch while the window is open finishes the bullet, and
            // the loss flag is the inverse of the target's curve flag.
            if (Input.GetMouseButtonDown(0) == true ||
                Input.touchCount > 0)
            {
                yield return StartCoroutine(C_BounceBullet(0f, !_data.Target.UsePositiveCurve, _data));
            }
            yield return null;
        }

        // End exchange before input
        if (_data.Target.UsePositiveCurve == true)
            yield return StartCoroutine(C_BounceBullet(0.1f, true, _data));
    }

    private IEnumerator C_KeeperMove(float _duration, CoroutineData _data)
    {
        // Keepers for positive-curve targets start late by a quarter of the flight time; for
        // example, a 2 s shot waits 0.5 s.
        yield return new WaitForSeconds(_data.Target.UsePositiveCurve ? _data.ShotDuration * 0.25f : 0.0f);

        _data.Keeper.Animator.SetTrigger(CST_ANIM_TRIGGER_KEEPER_ACTION);
        yield return new WaitUntil(() => _data.Keeper.Animator.GetCurrentAnimatorStateInfo(0).IsName("Jump") ||
                                            _data.Keeper.Animator.GetNextAnimatorStateInfo(0).IsName("Jump"));

        // Each keeper can hold its visual jump for its own DelayForVisualAction before moving.
        yield return new WaitForSeconds(_data.Keeper.DelayForVisualAction);

        // Keeper Movement
        Vector2 lastPosition = _data.Keeper.RectPosition.position;
        // The player's latest selection overrides the assigned target, but it is read once here,
        // so selections made after this point do not redirect this keeper.
        KeeperTargetButton selectedTarget = _data.SelectedTarget ?? _data.Target;
        Vector2 targethWorldPosition = selectedTarget.RectPosition.position;
        Quaternion lastRotation = _data.Keeper.RectPosition.transform.rotation;
        // Every frame sets the rotation to the same point, 10% of the way from the start rotation
        // toward this look rotation.
        Quaternion positionToLook = Quaternion.LookRotation(selectedTarget.RectVisual.position - _data.Keeper.RectPosition.position);

        float elapsed = 0f;
        float progress = 0f;

        // The curve output is unclamped, so overshooting curve values carry the keeper past the
        // target.
        while (progress < 1f)
        {
            // Position
            _data.Keeper.RectPosition.position = Vector2.LerpUnclamped(lastPosition, targethWorldPosition, keeperMoveAnimationCurve.Evaluate(progress));

            // Rotation
            _data.Keeper.RectPosition.transform.rotation = Quaternion.LerpUnclamped(lastRotation, positionToLook, 0.1f);

            // Timing
            elapsed += Time.deltaTime;
            // With a zero duration, progress becomes infinite after one frame and the loop exits.
            progress = elapsed / _duration;

            yield return null;
        }

        _data.Keeper.Animator.SetTrigger(CST_ANIM_TRIGGER_KEEPER_END);
    }

    private IEnumerator C_Fade(CoroutineData _data)
    {
        // Starts the fade so it completes ShotDuration seconds after this coroutine begins; for
        // example, 2 s minus 0.2 s starts fading at 1.8 s.
        yield return new WaitForSeconds(_data.ShotDuration - endMoveFadeOutDuration);

        _data.Keeper.CanvasFader.DOFade(0, endMoveFadeOutDuration);
    }

    private IEnumerator C_BounceBullet(float waitDelay, bool hasLose, CoroutineData _data)
    {
        // A zero delay still waits one frame, because yielding null resumes on the next frame.
        yield return waitDelay > 0 ? new WaitForSeconds(waitDelay) : null;

        // Ends are staggered by target index, 0.2 s per step, so target 2 ends 0.4 s after target
        // 0.
        yield return new WaitForSeconds(Array.IndexOf(targets, _data.Target) * 0.2f);
        
        // OnCoroutineEnd stops the bundle's coroutines, but this coroutine was started on its own,
        // so it continues and still calls End.
        OnCoroutineEnd(_data);
        _data.Bullet.End(hasLose);
    }

    private void OnCoroutineEnd(CoroutineData _data)
    {

        // Stops the shot and keeper coroutines of this bundle only; other shots keep running.
        foreach (Coroutine coroutine in _data.Coroutines)
            StopCoroutine(coroutine);

        _data.Bullet.Disable();
        _data.Keeper.Disable();

        // Null-conditional calls keep this valid after Clean has run.
        shotCoroutines?.Remove(_data);

        // The last shot to finish locks input and fades the targets after 0.1 s; FadeTargets is
        // invoked by name, so renaming it breaks this call.
        if (shotCoroutines?.Count == 0)
        {
            lockInteractions = true;
            Invoke("FadeTargets", 0.1f);
        }
    }

    public void OnTargetSelect(int _index)
    {
        if (lockInteractions) return;

        KeeperTargetButton target = targets[_index];

        // Keeps the gamepad cursor on the same target as the pointer so both inputs agree.
        gamepadHelper.GamepadSelectedItem = target;

        // Re-highlighting only on change avoids restarting the half-second fade-in when hovering
        // the same target repeatedly.
        if (lastSelectedTarget != target)
        {
            foreach (KeeperTargetButton curTarget in targets)
                curTarget.UnSelect(keeperUnselectedTargetColor);

            target.Select(keeperSelectedTargetColor);
        }

        lastSelectedTarget = target;

        if (shotCoroutines != null)
        {
            // Every pending shot is redirected; only keepers that have not yet reached their
            // movement step in C_KeeperMove pick up the change.
            foreach (CoroutineData coroutineData in shotCoroutines)
            {
                coroutineData.SelectedTarget = target;
            }
        }
    }

    private void OnTargetLock()
    {
        if (lockInteractions) return;

        // Clicking any target completes the task immediately, even while shots are still in
        // flight.
        TaskDone();
    }

    private void MakeTargetsReadyToBeClicked()
    {
        // Enables gamepad navigation only for targets that have an active shot.
        foreach (CoroutineData coroutineData in shotCoroutines)
                coroutineData.Target.Button.EnableGamepad(true, Array.IndexOf(targets, coroutineData.Target));

        gamepadHelper.GamepadSelectedItem = targets[0];
    }

    private void FadeTargets()
    {
        // Copying the array lets the selected target be removed without changing targets; if
        // nothing was selected, Remove does nothing and all targets fade.
        List<KeeperTargetButton> fadedTargets = new List<KeeperTargetButton>(targets);
        fadedTargets.Remove(lastSelectedTarget);

        foreach (KeeperTargetButton target in fadedTargets)
            target.Fade();

        // Gamepad navigation is turned off on every target, the kept one included.
        foreach (KeeperTargetButton target in targets)
            target.Button.EnableGamepad(false, Array.IndexOf(targets, target));
    }

    private Entity GetNextKeeper()
    {
        // Checks at most keepers.Count entries starting at the cursor. Example: with 3 keepers and
        // the cursor at 1, if keeper 1 is in use, keeper 2 is returned and the cursor wraps to 0.
        for (int i = 0; i < keepers.Count; i++)
        {
            Entity keeper = keepers[currentKeeperIndex];

            currentKeeperIndex++;
            currentKeeperIndex %= keepers.Count;

            if (keeper.IsUsed == false)
            {
                return keeper;
            }
        }

        // Returns null when every keeper is in use.
        LoggerHelper.LogWarning("Can't setup keeper move, no keeper available.");
        return null;
    }

    /// <summary>
    /// Same round-robin scan as GetNextKeeper, over the shooter list.
    /// </summary>
    private Entity GetNextShooter()
    {
        for (int i = 0; i < shooters.Count; i++)
        {
            Entity shooter = shooters[currentShooterIndex];

            currentShooterIndex++;
            currentShooterIndex %= shooters.Count;

            if (!shooter.IsUsed)
            {
                return shooter;
            }
        }

        LoggerHelper.LogWarning("Can't setup shooter, no shooter available.");
        return null;
    }

    /// <summary>
    /// Same round-robin scan over the bullet pool; it returns null when every bullet is in use.
    /// </summary>
    private GoalKeeper_IO_Bullet GetNextBullet()
    {
        for (int i = 0; i < bulletsPool.Count; i++)
        {
            GoalKeeper_IO_Bullet bullet = bulletsPool[currentBulletIndex];

            currentBulletIndex++;
            currentBulletIndex %= bulletsPool.Count;

            if (bullet.IsUsed == false)
            {
                return bullet;
            }
        }

        LoggerHelper.LogWarning("Can't setup bullet, no bullet available.");
        return null;
    }

    private void UpdateGamepadInput()
    {
        // Measures the stick's angle from left and signs it by the negated y. Example: stick
        // straight up (0,1) gives 90 × Sign(-1) = -90.
        float l_reflectAngle = Vector2.Angle(lastStickValue, Vector2.left) * Mathf.Sign(lastStickValue.y * -1);

        SelectTargetByAngle(l_reflectAngle);
    }

    /// <summary>
    /// Returns a clockwise compass angle from up in 0–360. Examples: (1,0) gives 90; (0,-1) gives
    /// 180; (-1,0) gives 360 − 90 = 270.
    /// </summary>
    private float Angle(Vector2 direction)
    {
        if (direction.x < 0)
        {
            return 360 - (Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg * -1);
        }
        else
        {
            return Mathf.Atan2(direction.x, direction.y) * Mathf.Rad2Deg;
        }
    }

    private void SelectTargetByAngle(float _angle)
    {
        try
        {
            int l_index = 0;
            // Picks the target whose normal direction, measured as a signed angle from left, is
            // closest to _angle. DeltaAngle handles wrap-around, and ties keep the lower index.
            for (int i = 1; i < targets.Length; i++)
            {
                if (Mathf.Abs(Mathf.DeltaAngle(_angle, Vector2.SignedAngle(Vector2.left, targets[i].ReflectNormal))) <
                    Mathf.Abs(Mathf.DeltaAngle(_angle, Vector2.SignedAngle(Vector2.left, targets[l_index].ReflectNormal))))
                    l_index = i;
            }

            // With an empty targets array, index 0 is out of range and the exception is logged by
            // the catch below.
            OnTargetSelect(l_index);
        }
        catch (IndexOutOfRangeException e)
        {
            LoggerHelper.LogException(e);
        }
    }

    public void OnGamepadConnected()
    {
        // Re-enables the buttons that Clean disabled and restores gamepad navigation for each
        // target at its array index.
        foreach (var target in targets)
        {
            target.Button.EnableGamepad(true, Array.IndexOf(targets, target));
            target.Button.enabled = true;
        }
    }

    public void OnGamepadDisconnect()
    {
        // Losing the gamepad tears down the current round through the same path as disabling the
        // panel.
        Clean();
    }

    public void OnGamepadSelect(int _index, GamepadHelper _item)
    {
        OnTargetSelect(_index);
    }

    /// <summary>
    /// Trajectory kinds matching the Curve, Wiggle and Loop tweak groups, with Line as the plain
    /// case.
    /// </summary>
    public enum EShootStyle
    {
        Line = 0,
        Curve,
        Wiggle,
        Loop
    }

    [Serializable]
    public struct ShootStyle
    {
        [SerializeField, Range(0, 100)] private float frequency;
        [SerializeField] private EShootStyle style;
        [SerializeField] private AnimationCurve animationSpeedCurve;

        /// <summary>
        /// The fallback style for LaunchShot: weight 50, a straight line and no speed curve.
        /// </summary>
        public static ShootStyle Default() => new ShootStyle() { frequency = 50.0f, style = EShootStyle.Line, animationSpeedCurve = null };

        public float Frequency => frequency;
        public EShootStyle Style => style;
        public AnimationCurve AnimationSpeedCurve => animationSpeedCurve;
    }

    [Serializable]
    private class KeeperTargetButton
    {
        [SerializeField] private EventTrigger button = null;
        [SerializeField] private RectTransform rectPosition = null;

        [Space(10)]
        [SerializeField] private Image visual = null;
        [SerializeField] private RectTransform rectVisual = null;

        [SerializeField] private Vector2 reflectNormal = Vector2.zero;
        /// <summary>
        /// Makes the keeper start late in C_KeeperMove, and decides the loss flag in C_WaitInput.
        /// </summary>
        [SerializeField] private bool usePositiveCurve = false;

        public EventTrigger Button => button;
        public RectTransform RectPosition => rectPosition;
        public RectTransform RectVisual => rectVisual;
        public Vector2 ReflectNormal => reflectNormal;
        public bool UsePositiveCurve => usePositiveCurve;

        /// <summary>
        /// Kills running fades so a pending Select tween cannot bring the highlight back, then
        /// hides the visual and its child images and tints them.
        /// </summary>
        public void UnSelect(Color _color)
        {
            visual.DOKill();
            foreach (Image image in visual.GetComponentsInChildren<Image>())
                image.DOKill();
            visual.DOFade(0, 0);

            foreach (Image image in visual.GetComponentsInChildren<Image>())
                image.DOFade(0, 0);

            foreach (Image image in visual.GetComponentsInChildren<Image>())
                image.color = _color;
        }

        /// <summary>
        /// Kills running fades before starting the highlight, then tints the images and fades them
        /// to full opacity over 0.5 s.
        /// </summary>
        public void Select(Color _color)
        {
            visual.DOKill();
            visual.DOFade(1, 0.5f);

            foreach (Image image in visual.GetComponentsInChildren<Image>())
                image.color = _color;
            foreach (Image image in visual.GetComponentsInChildren<Image>())
                image.DOFade(1, 0.5f);
        }

        /// <summary>
        /// Forces each image opaque and snaps it to transparent, then also runs a 0.5 s fade to
        /// zero; the end state is fully transparent either way.
        /// </summary>
        public void Fade()
        {
            visual.DOKill();
            visual.DOFade(0, 0f);
            foreach (Image image in visual.GetComponentsInChildren<Image>())
            {
                Color color = image.color;
                color.a = 1;
                image.color = color;
                image.DOFade(0, 0f);
            }

            foreach (Image image in visual.GetComponentsInChildren<Image>())
                image.DOFade(0, 0.5f);
        }
    }

    [Serializable]
    private class Entity
    {
        [NonSerialized] public bool IsUsed = false;

        [SerializeField] private GameObject root = null;

        [SerializeField] private CanvasGroup canvasFader = null;

        [SerializeField] private Animator animator = null;
        [SerializeField] private RectTransform rectPosition = null;
        [SerializeField] private float delayForVisualAction = 0f;
        private string actionTriggerName = null;
        private string actionEndTriggerName = null;

        public Animator Animator => animator;
        public CanvasGroup CanvasFader => canvasFader;
        public RectTransform RectPosition => rectPosition;

        public float DelayForVisualAction => delayForVisualAction;

        /// <summary>
        /// Stores the trigger names for Action and ActionEnd and clears any pending triggers so a
        /// stale trigger does not fire on the next transition.
        /// </summary>
        public void Init(string _actionTriggerName, string _actionEndTriggerName)
        {
            actionTriggerName = _actionTriggerName;
            actionEndTriggerName = _actionEndTriggerName;

            // Reset triggers
            if (_actionTriggerName != null) animator?.ResetTrigger(actionTriggerName);
            if (_actionEndTriggerName != null) animator?.ResetTrigger(actionEndTriggerName);
        }

        public void Enable()
        {
            root.SetActive(true);

            IsUsed = true;
        }

        public void Disable()
        {
            // The null check lets Disable run when the root object is no longer assigned.
            if (root != null) root.SetActive(false);

            IsUsed = false;
        }

        public void Action()
        {
            animator?.SetTrigger(actionTriggerName);
        }

        public void ActionEnd()
        {
            animator?.SetTrigger(actionEndTriggerName);
        }
    }

    /// <summary>
    /// Per-shot bundle that carries the entities, bullet, target, timings and running coroutines
    /// between the shot, keeper and end routines.
    /// </summary>
    private class CoroutineData
    {
        private List<Coroutine> coroutines = null;
        /// <summary>
        /// Created on first access, so bundles that never start a coroutine allocate no list.
        /// </summary>
        public List<Coroutine> Coroutines => coroutines ?? (coroutines = new List<Coroutine>());

        private Entity keeper = null;
        public Entity Keeper => keeper;

        private KeeperTargetButton target = null;
        public KeeperTargetButton Target => target;

        private KeeperTargetButton selectedTarget = null;
        /// <summary>
        /// The only mutable field; OnTargetSelect writes it and C_KeeperMove reads it once before
        /// moving.
        /// </summary>
        public KeeperTargetButton SelectedTarget { get => selectedTarget; set => selectedTarget = value; }

        private Entity shooter = null;
        public Entity Shooter => shooter;

        private GoalKeeper_IO_Bullet bullet = null;
        public GoalKeeper_IO_Bullet Bullet => bullet;

        private float shotDelay = 0;
        public float ShotDelay => shotDelay;

        private float shotDuration = 0;
        public float ShotDuration => shotDuration;

        private ShootStyle shootStyle;
        public ShootStyle ShootStyle => shootStyle;

        private float endTime = 0f;

        public CoroutineData(Entity _keeper, KeeperTargetButton _target, Entity _shooter, GoalKeeper_IO_Bullet _bullet, float _shotDelay, float _shotDuration, ShootStyle _shootStyle)
        {
            keeper = _keeper;
            target = _target;
            shooter = _shooter;
            bullet = _bullet;
            shotDelay = _shotDelay;
            shotDuration = _shotDuration;
            shootStyle = _shootStyle;
        }

        public float GetEndTime() => endTime;
    }

    private class CoroutineDataComparer : IComparer<CoroutineData>
    {
        /// <summary>
        /// Orders by ascending ShotDelay; values that are neither smaller, larger nor equal, such
        /// as NaN, fall through to 0.
        /// </summary>
        public int Compare(CoroutineData a, CoroutineData b)
        {
            if (a.ShotDelay < b.ShotDelay) return -1;
            if (a.ShotDelay > b.ShotDelay) return 1;
            if (a.ShotDelay == b.ShotDelay) return 0;

            return 0;
        }
    }
}
