/*
 * Runs a dodgeball-style mini task inside a UI panel. On enable it randomly shows marks on some
 * body-part targets. A repeating enemy coroutine then picks a target and a projectile sprite,
 * waits, and flies the enemy projectile along a quadratic curve toward that target. The player
 * throws with the Use action and blocks while the ButtonWest action is held, and each player throw
 * goes to the target index the enemy last chose. Both flights end by raising private events whose
 * handlers play debris animations and sounds and reset the projectile; after a player throw the
 * handler also hides the hit mark, shortens later enemy intervals and calls CompleteTask once no
 * mark remains. OnEnable and OnDisable must pair up, because enable subscribes input callbacks and
 * starts the attack loop that disable unsubscribes and stops.
 */
using System;
using System.Collections;
using Cinemachine;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem; 
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class PlayDodgeball_IO : TaskPanel
{
    /// <summary>
    /// One enemy projectile variant: the sprite assigned to the flying image and the tint applied
    /// to debris images when that variant is chosen.
    /// </summary>
    [Serializable]
    public class EnemyProjectileInfo
    {
        public Sprite sprite;
        public Color debrisColor;
    }

    protected Canvas canvas;
    [SerializeField]
    protected RectTransform mainFrame;

    [Header("Player Projectile")]
    [SerializeField]
    private RectTransform projectile;
    [SerializeField]
    private RectTransform projectileStartPoint;
    [SerializeField]
    private RectTransform controlPoint;
    /// <summary>
    /// Each target's first child is its hit mark; the target's name is parsed as a BodyPart in
    /// OnEnable.
    /// </summary>
    [SerializeField]
    private RectTransform[] projectileTargets;
    [SerializeField]
    private RectTransform handHoldRectTransform;
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private float projectileDuration;
    [SerializeField]
    private float projectileRotationZOffset;
    /// <summary>
    /// Subtracted from the projectile's starting scale; the flight lerps toward that smaller scale,
    /// e.g. 1 - 0.4 ends at 0.6.
    /// </summary>
    [SerializeField]
    private float projectileScaleDecay;

    [Header("Enemy Projectile")]
    [SerializeField]
    private RectTransform enemyProjectile;
    [SerializeField]
    private RectTransform enemyProjectileStartPoint;
    [SerializeField]
    private RectTransform enemyControlPoint;
    [SerializeField]
    private RectTransform enemyProjectileTarget;
    [SerializeField]
    private EnemyProjectileInfo[] enemyProjectileInfos;
    [SerializeField]
    private Image[] debrisImages;
    [SerializeField]
    private Animator debrisAnimator;
    [SerializeField]
    private float enemyProjectileDuration;
    [SerializeField]
    private float enemyProjectileWaitDuration;
    /// <summary>
    /// Range in seconds (x min, y max) for the pause between enemy attacks; y is multiplied by 0.7
    /// after every finished player throw and is not restored on enable.
    /// </summary>
    [SerializeField]
    private Vector2 enemyAttackFrequency;
    [SerializeField]
    private float enemyProjectileRotationZOffset;
    /// <summary>
    /// Added to the enemy projectile's scale per second of flight, starting from 1.
    /// </summary>
    [SerializeField]
    private float enemyProjectileScaleGrowth;

    private bool isThrowing;
    private bool isBlocking;
    /// <summary>
    /// True from the start of an enemy attack cycle until that flight's completion is handled;
    /// EnemyThrowCompleteHandler ignores completions while it is false.
    /// </summary>
    private bool canBlock;
    private float throwHoldTime;
    private int throwAnimationHash;
    private int shieldAnimationHash;
    private int debrisShatteredHash;
    private int debrisBlockedHash;
    /// <summary>
    /// Set by each enemy attack and reused by Throw, so the player aims at the target the enemy
    /// last chose; it is 0 before any attack.
    /// </summary>
    private int throwTargetIndex;
    /// <summary>
    /// Kept across disable and enable; selects both the info entry and the size and pivot case in
    /// SetEnemyProjectile.
    /// </summary>
    private int enemyProjectileIndex;
    private event Action<int> OnPlayerThrowCompleted;
    private event Action<int> OnEnemyThrowCompleted;

    private Image enemyProjectileImage;

    private Coroutine playerThrowCoroutine;
    private Coroutine enemyThrowCoroutine;
    private Coroutine enemyAttackCoroutine;

    private InputAction useInputAction;
    private InputAction buttonWestInputAction;

    [Header("Sound")]
    [SerializeField]
    private AudioSource soundSource;
    [SerializeField]
    private AudioSource soundSourceArm;
    [SerializeField]
    private AudioClip[] splashSfxList;
    [SerializeField]
    private AudioClip[] throwingSfxList;
    [SerializeField]
    private AudioClip[] glassbreakSfxList;
    [SerializeField]
    private AudioClip[] skullBreakSfxList;


    /// <summary>
    /// Caches animator parameter hashes and the enemy projectile's Image once, and subscribes the
    /// completion handlers that the motion coroutines raise when a flight ends.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        throwAnimationHash = Animator.StringToHash("Throw");
        shieldAnimationHash = Animator.StringToHash("Shield");
        debrisShatteredHash = Animator.StringToHash("Shattered");
        debrisBlockedHash = Animator.StringToHash("Blocked");

        enemyProjectileImage = enemyProjectile.GetComponentInChildren<Image>();

        OnPlayerThrowCompleted += PlayerThrowCompleteHandler;
        OnEnemyThrowCompleted += EnemyThrowCompleteHandler;
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        Image projectileImage = projectile.GetComponentInChildren<Image>();
        if (projectileImage != null)
            projectileImage.enabled = true;

        // Set projectile targets.
        for (int i = 0; i < projectileTargets.Length; i++)
        {
            RectTransform projectileTarget = projectileTargets[i];

            // Each target has a 60% chance to get its mark, and only if diveManData has a slot for
            // the body part named by the target; a failed parse leaves bodyPart at its default
            // value, which is still checked.
            if (Random.value > 0.4f)
            {
                Enum.TryParse(projectileTarget.name, out BodyPart bodyPart);

                if (diveManData.HasSlot(bodyPart))
                {
                    projectileTarget.GetChild(0).gameObject.SetActive(true);

                    continue;
                }
            }

            // Reached on the 40% branch or when no slot exists, so marks left from a previous
            // enable are cleared.
            projectileTarget.GetChild(0).gameObject.SetActive(false);
        }

        // Set hand hold.
        handHoldRectTransform.localRotation = Quaternion.identity;
        // Mirrors the hand hold horizontally for left-handed accounts; PlayerProjectileMotion
        // reads this negative x scale to flip its tilt.
        Enum.TryParse(AccountManager.Instance.GetHandedness, out SearchString handedness);
        if (handedness == SearchString.handLeft)
            handHoldRectTransform.localScale = new Vector3(-1, 1, 1);
        else
            handHoldRectTransform.localScale = Vector3.one;

        // Set enemy projectile info.
        var enemyProjectileInfo = enemyProjectileInfos[enemyProjectileIndex];

        // Uses the index left by the last attack, so a re-enabled panel shows the previous enemy
        // projectile variant.
        SetEnemyProjectile(enemyProjectileInfo);

        // Set debrisColor.
        foreach (Image debrisImage in debrisImages)
        {
            debrisImage.gameObject.SetActive(false);
            debrisImage.color = enemyProjectileInfo.debrisColor;
        }

        enemyAttackCoroutine = StartCoroutine(EnemyAttackCoroutine());

        // Set useInputAction and buttonWestInputAction.
        useInputAction = UserActionInputManager.FindInputAction("Use");
        // Use starts a throw; ButtonWest press and release drive blocking, so a block lasts only
        // while the button is held.
        useInputAction.started += OnGamepadUseButton;

        buttonWestInputAction = UserActionInputManager.FindInputAction("ButtonWest");
        buttonWestInputAction.started   += OnGamepadButtonSouth;
        buttonWestInputAction.canceled  += OnGamepadButtonSouthUp;
    }

    /// <summary>
    /// Stops coroutines and returns both projectiles to their start points before removing exactly
    /// the handlers OnEnable added; without the removal each enable would add another subscription.
    /// </summary>
    private void OnDisable()
    {
        throwHoldTime = 0;

        ResetTask();

        StopTask();

        useInputAction.started -= OnGamepadUseButton;

        buttonWestInputAction.started -= OnGamepadButtonSouth;
        buttonWestInputAction.canceled -= OnGamepadButtonSouthUp;

        UserActionInputManager.DisableCustomMap();
    }

    /// <summary>
    /// Ignored while a player flight is running. The debris and shield trigger fire at throw time,
    /// and the flight starts from the projectile's current position toward the target at
    /// throwTargetIndex, bending through controlPoint.
    /// </summary>
    public void Throw()
    {
        if (playerThrowCoroutine != null)
            return;

        // Update enemy debrisImages.
        foreach (Image debrisImage in debrisImages)
        {
            // Debris images are visible only if the player is blocking at the moment of throwing.
            debrisImage.gameObject.SetActive(isBlocking);
        }

        debrisAnimator.SetTrigger(isBlocking ? debrisBlockedHash : debrisShatteredHash);

        // Throw.
        animator.SetTrigger(shieldAnimationHash);

        var endPoint = (Vector3)projectileTargets[throwTargetIndex].anchoredPosition;

        playerThrowCoroutine = StartCoroutine(PlayerProjectileMotion(controlPoint.anchoredPosition, endPoint, projectileDuration, throwTargetIndex));
    }

    /// <summary>
    /// Sets the blocking flag read by throw and enemy-hit handling and mirrors it into the animator
    /// bool hashed from "Throw".
    /// </summary>
    public void SetBlock(bool isBlock)
    {
        isBlocking = isBlock;

        animator.SetBool(throwAnimationHash, isBlock);
    }

    /// <summary>
    /// Stops every running coroutine and clears animator triggers; ResetPlayerProjectile then plays
    /// the break effect only if a player projectile was caught mid-flight. The enemy projectile's
    /// position is restored separately by StopTask.
    /// </summary>
    private void ResetTask()
    {
        // Stop throwing guardian.
        if (enemyThrowCoroutine != null)
        {
            StopCoroutine(enemyThrowCoroutine);
            enemyThrowCoroutine = null;
        }

        SetBlock(false);

        animator.ResetTrigger(shieldAnimationHash);
        animator.ResetTrigger(throwAnimationHash);

        // Reset player projectile.
        if (playerThrowCoroutine != null)
        {
            StopCoroutine(playerThrowCoroutine);
            playerThrowCoroutine = null;
        }

        ResetPlayerProjectile();

        // Reset enemy projectile.
        if (enemyThrowCoroutine != null)
        {
            StopCoroutine(enemyThrowCoroutine);
            enemyThrowCoroutine = null;
        }

        if (enemyAttackCoroutine != null)
        {
            StopCoroutine(enemyAttackCoroutine);
            enemyAttackCoroutine = null;
        }
    }

    /// <summary>
    /// Puts both projectiles back on their start points at unit scale; rotation is not reset here.
    /// </summary>
    private void StopTask()
    {
        projectile.anchoredPosition = projectileStartPoint.anchoredPosition;
        projectile.localScale = Vector3.one;

        enemyProjectile.anchoredPosition = enemyProjectileStartPoint.anchoredPosition;
        enemyProjectile.localScale = Vector3.one;
    }

    /// <summary>
    /// Runs when a player flight ends. It returns the projectile, clears the coroutine reference so
    /// Throw works again, and restarts the attack loop, which cuts short the enemy's current wait.
    /// </summary>
    private void PlayerThrowCompleteHandler(int index)
    {
        projectile.anchoredPosition = projectileStartPoint.anchoredPosition;
        projectile.localScale = Vector3.one;

        animator.ResetTrigger(throwAnimationHash);

        DebugLogPopup.Instance?.BrokenProjectile();

        playerThrowCoroutine = null;

        isThrowing = false;

        // Stop enemy attack.
        if (enemyAttackCoroutine != null)
        {
            StopCoroutine(enemyAttackCoroutine);
            enemyAttackCoroutine = null;
        }

        // Change enemy projectile frequency.
        enemyAttackFrequency.y = 0.7f * enemyAttackFrequency.y;

        enemyAttackCoroutine = StartCoroutine(EnemyAttackCoroutine());

        // A shown target hit breaks; with none of them left the opponent is beaten: the task is done.
        GameObject mark = projectileTargets[index].GetChild(0).gameObject;
        // A target without a shown mark plays no sound; completion is checked after every throw
        // either way.
        if (mark.activeSelf)
        {
            mark.SetActive(false);
            PlaySkullBreakSound();
        }
        if (Array.TrueForAll(projectileTargets, target => !target.GetChild(0).gameObject.activeSelf))
            CompleteTask();
    }

    /// <summary>
    /// Handles an enemy flight once per attack cycle. While blocking, debris images show with the
    /// blocked animation; otherwise they are hidden, the shattered trigger fires and glass breaks.
    /// The enemy projectile then returns to its start.
    /// </summary>
    private void EnemyThrowCompleteHandler(int index)
    {
        if (!canBlock)
            return;

        // Update enemy debrisImages.
        foreach (Image debrisImage in debrisImages)
            debrisImage.gameObject.SetActive(isBlocking);

        debrisAnimator.SetTrigger(isBlocking ? debrisBlockedHash : debrisShatteredHash);

        if (!isBlocking)
        {
            PlayGlassBreakSound();
        }

        ResetEnemyProjectile();

        isThrowing = false;

        animator.ResetTrigger(shieldAnimationHash);

        canBlock = false;
    }

    /// <summary>
    /// Applies the sprite plus a fixed size and pivot chosen by enemyProjectileIndex, not by the
    /// passed info, so callers must set that index to match.
    /// </summary>
    private void SetEnemyProjectile(EnemyProjectileInfo enemyProjectileInfo)
    {
        Sprite sprite = enemyProjectileInfo.sprite;

        enemyProjectileImage.sprite = sprite;

        Vector2 sizeDelta;

        // Indexes 0 to 2 have their own size and pivot; any other index uses the default case.
        switch (enemyProjectileIndex)
        {
            case 0:
                sizeDelta              = new Vector2(96, 229);
                enemyProjectile.pivot  = new Vector2(0.247916684f, 0.332242239f);
                break;
            case 1:
                sizeDelta              = new Vector2(228, 239);
                enemyProjectile.pivot  = new Vector2(0.546000004f, 0.45225352f);
                break;
            case 2:
                sizeDelta = new Vector2(124, 406);
                enemyProjectile.pivot = new Vector2(0.5f, 0.38f);
                break;
            default:
                sizeDelta = new Vector2(157, 348);
                enemyProjectile.pivot = new Vector2(0.493287587f, 0.376436323f);
                break;
        }

        // To make sprite's aspact ratio
        enemyProjectile.sizeDelta = sizeDelta;
        Rect cureentScaledRect = sprite.rect;

        // Width the sprite needs at the box height to keep its aspect ratio. A 200x229 sprite in a
        // 96x229 box needs 200, so the excess of 104 shifts the projectile 52 units left, half the
        // excess.
        float idealWidth_Scaled = cureentScaledRect.width * (sizeDelta.y / cureentScaledRect.height);

        if(idealWidth_Scaled > sizeDelta.x)
        {
            var adjust = idealWidth_Scaled - sizeDelta.x;
            var rt = enemyProjectile.GetComponent<RectTransform>();
            if(rt != null)
            {
                var originalPos = rt.anchoredPosition;
                // This moves anchoredPosition, which EnemyThrowMotion takes as the start of its
                // curve.
                rt.anchoredPosition = new Vector2(originalPos.x - adjust / 2, originalPos.y);
            }
        }
    }

    /// <summary>
    /// Tints every Image under the enemy projectile image, inactive ones included;
    /// GetComponentsInChildren also returns the image on the object itself, so the projectile
    /// sprite is tinted too. The local array hides the debrisImages field, which is not touched
    /// here.
    /// </summary>
    private void SetDebris(Color color)
    {
        Image[] debrisImages = enemyProjectileImage.GetComponentsInChildren<Image>(true);

        foreach (Image debrisImage in debrisImages)
        {
            debrisImage.color = color;
        }
    }

    private void OnGamepadUseButton(InputAction.CallbackContext callbackContext)
    {
        Throw();
    }

    /// <summary>
    /// Bound to the ButtonWest action's press in OnEnable; its release calls the handler below.
    /// </summary>
    private void OnGamepadButtonSouth(InputAction.CallbackContext callbackContext)
    {
        SetBlock(true);
    }

    private void OnGamepadButtonSouthUp(InputAction.CallbackContext callbackContext)
    {
        SetBlock(false);
    }

    /// <summary>
    /// Endless attack loop. Each cycle waits a random interval and clears any block, so the player
    /// must press block again within this cycle because the started callback fires only on a new
    /// press. It then picks a target and a variant, waits a distance-based wind-up, and launches
    /// the flight without waiting for it to end.
    /// </summary>
    private IEnumerator EnemyAttackCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(enemyAttackFrequency.x, enemyAttackFrequency.y));

            isBlocking = false;
            canBlock = true;

            // Throw.
            throwTargetIndex = Random.Range(0, projectileTargets.Length);

            enemyProjectileIndex = Random.Range(0, enemyProjectileInfos.Length);

            var enemyProjectileInfo = enemyProjectileInfos[enemyProjectileIndex];

            SetEnemyProjectile(enemyProjectileInfo);

            SetDebris(enemyProjectileInfo.debrisColor);

            var targetTransform = projectileTargets[throwTargetIndex];
            var position = targetTransform.anchoredPosition;

            // Calculate distance
            float distance = Vector2.Distance(enemyProjectileStartPoint.anchoredPosition, position);

            // Adjust wait time based on distance
            float baseWaitTime = enemyProjectileWaitDuration;
            float additionalWaitTime = (distance / 1000f); // Increase wait time by 1 second per 1000 pixels
            // Example: a base of 1 s and a target 600 units away give 1.6 s; a base of 2.5 s and
            // 900 units give 3.4, capped to 3.
            float totalWaitTime = Mathf.Min(baseWaitTime + additionalWaitTime, 3.0f); // Cap at 3 seconds

            yield return new WaitForSeconds(totalWaitTime);

            isThrowing = true;

            animator.SetTrigger(throwAnimationHash);

            // The flight aims at the target position captured before the wind-up.
            enemyThrowCoroutine = StartCoroutine(EnemyThrowMotion(enemyControlPoint.anchoredPosition, position, enemyProjectileDuration, throwTargetIndex));
        }
    }

    /// <summary>
    /// Moves the projectile along a quadratic Bezier curve from its current position through
    /// controlPoint to endPoint, shrinking it linearly, then raises OnPlayerThrowCompleted with the
    /// target index. The parameter controlPoint hides the field of the same name.
    /// </summary>
    private IEnumerator PlayerProjectileMotion(Vector3 controlPoint, Vector3 endPoint, float duration, int projectileIndex)
    {
        float elapsed = 0;
        Vector3 start = projectile.anchoredPosition;

        var initialScale = projectile.localScale.x;
        var targetScale = initialScale - projectileScaleDecay;
        float scale;

        PlayThrowingSound();

        while (elapsed < duration)
        {
            // Yields before moving, so the first frame leaves the projectile in place; clamping
            // time makes the last frame land exactly on endPoint.
            yield return null;

            // Tilt grows with throwHoldTime; it is zeroed while the projectile is still at the
            // start point and negated for a mirrored left-hand hold.
            var rotationZ = (projectileRotationZOffset * throwHoldTime);

            if (projectile.anchoredPosition == projectileStartPoint.anchoredPosition)
                rotationZ = 0;

            if (handHoldRectTransform.localScale.x < 0)
                rotationZ *= -1;

            projectile.localRotation = Quaternion.Euler(0, 0, rotationZ);

            elapsed += Time.deltaTime;

            // UI
            float time = Mathf.Clamp01(elapsed / duration);
            float u = 1 - time;
            float t = time * time;

            // At time 0.5 the weights are 0.25 for start, 0.5 for control and 0.25 for end; they
            // always sum to 1.
            Vector3 point = u * u * start;
            point += 2 * u * time * controlPoint;
            point += t * endPoint;

            projectile.anchoredPosition = point;

            scale = Mathf.Lerp(initialScale, targetScale, time);
            projectile.localScale = new Vector3(scale, scale, scale);
        }

        OnPlayerThrowCompleted?.Invoke(projectileIndex);
    }

    /// <summary>
    /// Uses the same curve for the enemy projectile, with a fixed tilt and a scale growing from 1
    /// by enemyProjectileScaleGrowth per second; growth 0.5 over a 2 s flight ends near 2. The
    /// throwing sound plays at launch and again after the completion event.
    /// </summary>
    private IEnumerator EnemyThrowMotion(Vector3 controlPoint, Vector3 endPoint, float duration, int projectileIndex)
    {
        float elapsed           = 0;
        Vector3 start           = enemyProjectile.anchoredPosition;
        Vector3 scaleVector     = Vector3.one;

        PlayThrowingSound();

        while (elapsed < duration)
        {
            yield return null;

            var rotationZ = enemyProjectileRotationZOffset;
            enemyProjectile.localRotation = Quaternion.Euler(0, 0, rotationZ);

            elapsed += Time.deltaTime;

            // UI
            float time  = Mathf.Clamp01(elapsed / duration);
            float u     = 1 - time;
            float t     = time * time;

            Vector2 point   = u * u * start;
            point           += (Vector2)(2 * u * time * controlPoint);
            point           += (Vector2)(t * endPoint);

            enemyProjectile.anchoredPosition = point;

            scaleVector     += (enemyProjectileScaleGrowth * Time.deltaTime) * Vector3.one ;
            enemyProjectile.localScale = scaleVector;
        }

        OnEnemyThrowCompleted?.Invoke(projectileIndex);

        PlayThrowingSound();
    }

    /// <summary>
    /// Clears animator triggers and puts the projectile back at its start point with no rotation
    /// and unit scale.
    /// </summary>
    private void ResetPlayerProjectile() 
    {
        animator.ResetTrigger(shieldAnimationHash);
        animator.ResetTrigger(throwAnimationHash);

        // Being away from the start point means a flight was cut short: all images under the
        // projectile image, inactive ones included, are turned on, the debris animation plays, and
        // the projectile image stays hidden until OnEnable enables it again.
        if (projectile.anchoredPosition != projectileStartPoint.anchoredPosition)
        {
            Image projectileImage = projectile.GetComponentInChildren<Image>();

            Image[] debrisImages = projectileImage.GetComponentsInChildren<Image>(true);

            foreach (Image debrisImage in debrisImages)
            {
                debrisImage.gameObject.SetActive(true);
            }

            debrisAnimator.SetTrigger(isBlocking ? debrisBlockedHash : debrisShatteredHash);

            projectileImage.enabled = false;

            if (isBlocking)
                PlaySplashSound();
        }

        projectile.anchoredPosition = projectileStartPoint.anchoredPosition;
        projectile.localRotation = Quaternion.identity;
        projectile.localScale = Vector3.one;
    }

    /// <summary>
    /// Also clears the tilt and growth applied during EnemyThrowMotion.
    /// </summary>
    private void ResetEnemyProjectile()
    {
        enemyProjectile.anchoredPosition = enemyProjectileStartPoint.anchoredPosition;
        enemyProjectile.localRotation = Quaternion.identity;
        enemyProjectile.localScale = Vector3.one;
    }

    /// <summary>
    /// Each Play helper picks a random clip and does nothing for a null or empty list.
    /// </summary>
    private void PlaySplashSound()
    {
        var sfxs = splashSfxList;
        if (sfxs == null || sfxs.Length == 0)
            return;
        var index = UnityEngine.Random.Range(0, sfxs.Length);

        soundSource.clip = sfxs[index];
        soundSource.Play();
    }

    /// <summary>
    /// Throw sounds use the arm source, so they do not cut off splash and break sounds, which share
    /// soundSource and replace each other.
    /// </summary>
    private void PlayThrowingSound()
    {
        var sfxs = throwingSfxList;
        if (sfxs == null || sfxs.Length == 0)
            return;
        var index = UnityEngine.Random.Range(0, sfxs.Length);

        soundSourceArm.clip = sfxs[index];
        soundSourceArm.Play();
    }

    private void PlayGlassBreakSound()
    {
        var sfxs = glassbreakSfxList;
        if (sfxs == null || sfxs.Length == 0)
            return;
        var index = UnityEngine.Random.Range(0, sfxs.Length);

        soundSource.clip = sfxs[index];
        soundSource.Play();
    }

    /// <summary>
    /// Played when a shown mark is hit.
    /// </summary>
    private void PlaySkullBreakSound()
    {
        var sfxs = skullBreakSfxList;
        if (sfxs == null || sfxs.Length == 0)
            return;
        var index = UnityEngine.Random.Range(0, sfxs.Length);

        soundSource.clip = sfxs[index];
        soundSource.Play();
    }
}
