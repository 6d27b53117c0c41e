using System.Collections;
using UnityEngine;

/// <summary>
/// The ball's flight: set up once with its mask, sounds, the goal's centre, its full size and the
/// shot styles' tweaks; then each shot is aimed at a target (with its delay and duration), flies
/// there in its style, and ends saved (bounced off along the target's normal) or scored.
/// </summary>
public partial class GoalKeeper_IO_Bullet
{
    private const float BOUNCE_DISTANCE = 400f;
    private const float END_DURATION = 0.4f;
    private const float START_SCALE = 0.2f;

    private Transform mask;
    private AudioClip[] shotSfx;
    private AudioSource loopSource;
    private Vector2 goalCenter;
    private Vector2 maxSize;
    private float curveFactor;
    private float wiggleFrequency;
    private float wiggleAmplitude;
    private float loopRadius;
    private int loopCount;

    private Vector3 targetPosition;
    private float shotDelay;
    private float shotDuration;
    private Vector2 reflectNormal;
    private Coroutine flight;

    /// <summary>Sets the ball up: its mask, its sounds, the goal's centre, its full size and the styles' tweaks.</summary>
    public void Init(Transform maskTransform, AudioClip[] sfx, Vector2 goalCenterPoint, Vector2 bulletMaxSize,
        float curve, float wiggleFreq, float wiggleAmp, float loopRad, int loops, AudioSource loopingSource)
    {
        mask = maskTransform;
        shotSfx = sfx;
        goalCenter = goalCenterPoint;
        maxSize = bulletMaxSize;
        curveFactor = curve;
        wiggleFrequency = wiggleFreq;
        wiggleAmplitude = wiggleAmp;
        loopRadius = loopRad;
        loopCount = loops;
        loopSource = loopingSource;
    }

    /// <summary>The ball is taken for a shot at the target position, after the delay, lasting the duration.</summary>
    public void Enable(Vector3 target, float delay, float duration)
    {
        IsUsed = true;
        targetPosition = target;
        shotDelay = delay;
        shotDuration = Mathf.Max(0.01f, duration);
        (root != null ? root : gameObject).SetActive(true);
        if (moveRect != null)
        {
            moveRect.localPosition = goalCenter;
            moveRect.localScale = Vector3.one * START_SCALE;
        }
    }

    /// <summary>The ball flies to its target in the style; a save later bounces it off along the normal.</summary>
    public void Shot(Vector2 normal, GoalKeeper_IO.ShootStyle style)
    {
        reflectNormal = normal;
        if (shotSfx != null && shotSfx.Length > 0 && loopSource != null) loopSource.PlayOneShot(shotSfx[0]);
        if (flight != null) StopCoroutine(flight);
        flight = StartCoroutine(Fly(style));
    }

    /// <summary>The shot ends: saved, the ball bounces off along the target's normal; scored, it stays in; then it goes.</summary>
    public void End(bool lost)
    {
        if (flight != null) StopCoroutine(flight);
        flight = StartCoroutine(Finish(lost));
    }

    private IEnumerator Fly(GoalKeeper_IO.ShootStyle style)
    {
        if (moveRect == null) yield break;

        Vector3 start = moveRect.position;
        Vector3 path = targetPosition - start;
        Vector3 side = new Vector3(-path.y, path.x, 0f).normalized;
        float elapsed = 0f;

        while (elapsed < shotDuration)
        {
            elapsed += Time.deltaTime;
            float t = Mathf.Clamp01(elapsed / shotDuration);
            if (style.AnimationSpeedCurve != null && style.AnimationSpeedCurve.length > 0) t = Mathf.Clamp01(style.AnimationSpeedCurve.Evaluate(t));

            Vector3 offset = Vector3.zero;
            switch (style.Style)
            {
                case GoalKeeper_IO.EShootStyle.Curve:
                    offset = side * (Mathf.Sin(Mathf.PI * t) * curveFactor * path.magnitude);
                    break;
                case GoalKeeper_IO.EShootStyle.Wiggle:
                    offset = side * (Mathf.Sin(2f * Mathf.PI * wiggleFrequency * t) * wiggleAmplitude * (1f - t));
                    break;
                case GoalKeeper_IO.EShootStyle.Loop:
                    float angle = 2f * Mathf.PI * loopCount * t;
                    offset = new Vector3(Mathf.Cos(angle) - 1f, Mathf.Sin(angle), 0f) * (loopRadius * (1f - t));
                    break;
            }

            moveRect.position = start + path * t + offset;
            float scale = Mathf.Lerp(START_SCALE, 1f, t);
            moveRect.localScale = new Vector3(scale * Mathf.Max(maxSize.x, 0.01f), scale * Mathf.Max(maxSize.y, 0.01f), 1f) / Mathf.Max(maxSize.x, 0.01f);
            yield return null;
        }

        moveRect.position = targetPosition;
    }

    private IEnumerator Finish(bool lost)
    {
        if (moveRect != null && !lost)
        {
            Vector3 from = moveRect.position;
            Vector3 to = from + (Vector3)(reflectNormal.normalized * BOUNCE_DISTANCE);
            float elapsed = 0f;
            while (elapsed < END_DURATION)
            {
                elapsed += Time.deltaTime;
                moveRect.position = Vector3.Lerp(from, to, elapsed / END_DURATION);
                yield return null;
            }
        }
        else
        {
            yield return new WaitForSeconds(END_DURATION);
        }

        IsUsed = false;
        (root != null ? root : gameObject).SetActive(false);
        flight = null;
    }
}
