/*
 * Drifts a UI element toward random target points inside a rectangle of anchored positions and
 * turns it to face its heading. FixedUpdate calls Move until the element is within
 * distanceToChangeDirection of the target, then calls ResetValues; Update also calls it once
 * currentMoveDuration runs out. ResetValues picks a new target and target speed only after a
 * random delay. Move eases speed and rotation toward those values, and previousSpeed carries the
 * speed from one step to the next.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class DynamicTarget_Handler : MonoBehaviour
{
    private const float CST_SPEED_COEFF = 100;


    #region Basic Refs

    [Separator("Basic Refs", true)]
    [SerializeField] private RectTransform dynamicObj;
    [SerializeField] private Vector2 minLocalPos = new Vector2(-7f, -10f);
    [SerializeField] private Vector2 maxLocalPos = new Vector2(13f, -3f);

    [SerializeField, MinMaxRange(0, 10)]
    private MinMaxRange delayToChangeDirection = new MinMaxRange(2, 5);

    [SerializeField] private float distanceToChangeDirection = 2;

    [Header("Between Direction")] [SerializeField, MinMaxRange(0.1f, 10f)]
    private MinMaxRange accelerationDuration = new MinMaxRange(0.1f, 10);


    [SerializeField, MinMaxRange(0.1f, 10)]
    private MinMaxRange moveSpeed = new MinMaxRange(2, 10);

    [SerializeField, Range(0, 1)]
    private float brakeCoeff = .5f;

    #endregion


    #region Animation Curve

    [SerializeField] private AnimationCurve speedCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

    #endregion


    #region Others

    private bool isPaused;
    private Vector3 startLocalPosDynamicObj;
    private float speed = 0;
    private Vector2 direction = Vector2.zero;

    #endregion

    #region Movement Logic

    private float currentMoveDuration;
    private Vector2 targetPosition;

    #endregion

    #region Delay Timer

    private float lastResetTime;

    #endregion

    #region Direction And Speed Values

    private float targetAccelerationDuration;
    private float targetSpeed;

    private float previousSpeed;

    #endregion

    #region Unity Callbacks

    private void Awake()
    {
        startLocalPosDynamicObj = dynamicObj.localPosition;
    }

    private void OnEnable()
    {
        // Returns the element to its anchor and zeroes its speed and heading, so each enable
        // starts from rest.
        dynamicObj.anchoredPosition = Vector3.zero;
      
        targetAccelerationDuration = 0;
        targetSpeed = 0;
        
        speed = 0;
        direction = Vector2.zero;

        ResetValues();
    }

    private void OnDisable()
    {
    }

    private void Update()
    {
        if (isPaused)
            return;

        currentMoveDuration -= Time.deltaTime;
        if (currentMoveDuration <= 0)
        {
            ResetValues();
        }
    }

    private void FixedUpdate()
    {
        if (isPaused)
            return;

        float distance = Vector2.Distance(dynamicObj.anchoredPosition, targetPosition);

        if (distance <= distanceToChangeDirection)
        {
            ResetValues();
        }
        else
        {
            Move();
        }

    }

    public void Pause()
    {
        isPaused = true;
    }

    #endregion

    #region Reset Values


    private void ResetValues()
    {
        var diffTime = Time.time - lastResetTime;
        // The threshold is redrawn between delayToChangeDirection.x and .y on every call, so with
        // the defaults of 2 and 5 a change comes at least 2 seconds after the last one.
        // ResetDirection runs first because ComputeValues reads the new target.
        if (diffTime >= Random.Range(delayToChangeDirection.x, delayToChangeDirection.y))
        {
            ResetDirection();
            ComputeValues();
            ResetSpeed();
        }
    }

    private void ResetDirection()
    {
        lastResetTime = Time.time;

        var previousTargetPosition = targetPosition;
        var distance = 0f;

        var count = 0; // Make sure we don't overload unity
        const int maxTries = 20;
        // Makes up to 21 draws. distance keeps the largest gap seen, so the loop stops on the
        // first target farther than distanceToChangeDirection from the old one; if no draw gets
        // that far, the last draw stands.
        while (distance <= distanceToChangeDirection && count <= maxTries)
        {
            count++;
            targetPosition = new Vector2(Random.Range(minLocalPos.x, maxLocalPos.x),
                Random.Range(minLocalPos.y, maxLocalPos.y));
            var dist = Vector2.Distance(previousTargetPosition, targetPosition);
            if (dist > distance)
                distance = dist;
        }
    }

    private void ResetSpeed()
    {
        speed = targetSpeed * 0.75f;
    }

    private void ComputeValues()
    {
        // Target Direction
        Vector2 currentPos = dynamicObj.anchoredPosition;

        // A 1920 by 1080 root on a 1080-pixel-high screen gives a multiplier of (1, 1).
        var sizeDeltaMultiplier =
            new Vector2(1920 / dynamicObj.root.GetComponent<RectTransform>().sizeDelta.x,
                1080 / dynamicObj.root.GetComponent<RectTransform>().sizeDelta.y);
        sizeDeltaMultiplier *= Screen.height / 1080f;

        var dir = (targetPosition * sizeDeltaMultiplier - currentPos * sizeDeltaMultiplier).normalized;

        // Target Speed
        const float speedCatchup = 50;
        var diff = Vector2.Distance(targetPosition, currentPos) / speedCatchup;
        // Maps how well the up axis lines up with the heading onto 0..1: 1 straight ahead, 0.5
        // sideways, 0 backwards.
        var targetSpeedRatio = Mathf.Abs(Vector2.Dot(dynamicObj.up, dir) + 1) / 2;
        // A 10-unit gap gives diff = 0.2, so targetSpeed is the moveSpeed value at that ratio
        // times 20.
        targetSpeed = moveSpeed.Lerp(targetSpeedRatio) * diff * CST_SPEED_COEFF;

        // If the last speed was no faster than diff times 100, the target speed is scaled by
        // brakeCoeff, which halves it at the default of 0.5.
        if (brakeCoeff < 1 && previousSpeed <= diff * CST_SPEED_COEFF)
            targetSpeed *= brakeCoeff;
    }

    #endregion

    #region Movement Logic

    private void Move()
    {
        // Target Direction 
        Vector2 currentPos = dynamicObj.anchoredPosition;
        var sizeDeltaMultiplier = new Vector2(1920 / (dynamicObj.root as RectTransform).sizeDelta.x,
            1080 / (dynamicObj.root as RectTransform).sizeDelta.y);
        sizeDeltaMultiplier *= Screen.height / 1080f;

        direction = (targetPosition * sizeDeltaMultiplier - currentPos * sizeDeltaMultiplier).normalized;

        // Target Speed
        targetAccelerationDuration =
            accelerationDuration.Lerp(speedCurve.Evaluate(Mathf.Abs(Vector2.Dot(dynamicObj.up, direction))));
        // With a 0.02 s step and a 0.1 s duration, the factor is sin(0.1π) ≈ 0.31, so speed closes
        // about 31% of its gap to targetSpeed.
        speed = Mathf.Lerp(previousSpeed, targetSpeed,
            Mathf.Sin(Time.deltaTime / targetAccelerationDuration * Mathf.PI * 0.5f));
        var frameVelocity = direction * speed * Time.deltaTime;

        // Update transform
        dynamicObj.anchoredPosition += frameVelocity;
        var angle = Vector2.SignedAngle(dynamicObj.up, direction);
        var t = Time.deltaTime / targetAccelerationDuration;
        // Turns by the same share of the signed angle, about 31% in that example; Mathf.Lerp
        // clamps the factor at 1.
        dynamicObj.eulerAngles = new Vector3(0, 0,
            Mathf.Lerp(dynamicObj.eulerAngles.z, dynamicObj.eulerAngles.z + angle, t * Mathf.PI * 0.5f));

        // Used as the starting point of the next step's Lerp and in ComputeValues's brake test.
        previousSpeed = speed;
    }

    #endregion
}
