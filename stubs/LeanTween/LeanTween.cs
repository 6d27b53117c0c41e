// Stand-in for the LeanTween tweening library: tweens of scale, local height, alpha and plain values,
// advanced once a frame by the engine's player loop, with its easing types, loops and callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each tween here is a fresh object that a static list steps from the engine's frame event.
/// LeanTween instead keeps a pool with a tween cap, driven by a GameObject of its own.
/// LeanTweenType here has only six of LeanTween's many ease types. The tweens carry no ids, so
/// there is nothing to pause or resume one by.
/// </summary>
public enum LeanTweenType { linear, easeInOutSine, easeInExpo, easeOutExpo, easeOutBack, easeOutElastic }

public class LTDescr
{
    internal GameObject target;
    internal float duration, delay, elapsed;
    internal float? from;
    private readonly Func<LTDescr, Action<float>> begin;
    private Action<float> step;
    private Func<float, float> ease = t => t;
    private bool pingPong, loopClamp;
    private int loops; // clamp loops to play; 0 plays them for ever
    private Action onStart, onComplete;
    private Action<float> onUpdate;

    internal LTDescr(GameObject target, float duration, Func<LTDescr, Action<float>> begin)
    {
        this.target = target; this.duration = duration; this.begin = begin;
        LeanTween.Add(this);
    }

    public LTDescr setEase(LeanTweenType type) { ease = LeanTween.Ease(type); return this; }
    public LTDescr setEase(AnimationCurve curve) { ease = curve.Evaluate; return this; }
    public LTDescr setEaseLinear() => setEase(LeanTweenType.linear);
    public LTDescr setFrom(float value) { from = value; return this; }
    public LTDescr setLoopPingPong() { pingPong = true; return this; }
    public LTDescr setLoopClamp() { loopClamp = true; return this; }
    public LTDescr setLoopClamp(int loops) { loopClamp = true; this.loops = loops; return this; }
    public LTDescr setOnStart(Action action) { onStart = action; return this; }
    public LTDescr setOnUpdate(Action<float> action) { onUpdate = action; return this; }
    public LTDescr setOnComplete(Action action) { onComplete = action; return this; }

    /// <summary>Moves the tween on by deltaTime; true once it has ended.</summary>
    internal bool Advance(float deltaTime)
    {
        elapsed += deltaTime;
        if (elapsed < delay) return false;
        if (step == null) { step = begin(this); onStart?.Invoke(); }
        float t = duration > 0f ? (elapsed - delay) / duration : 1f;
        bool done = !pingPong && (loopClamp ? loops > 0 && t >= loops : t >= 1f);
        t = pingPong ? Mathf.PingPong(t, 1f) : loopClamp && !done ? Mathf.Repeat(t, 1f) : Mathf.Min(t, 1f);
        step(ease(t));
        if (done) onComplete?.Invoke();
        return done;
    }

    internal Action<float> Float(float current, float to, Action<float> write)
    {
        float start = from ?? current;
        return e => { float v = Mathf.LerpUnclamped(start, to, e); write(v); onUpdate?.Invoke(v); };
    }
}

/// <summary>Runs steps one after another: each appended tween or call starts when the ones before it end.</summary>
public class LTSeq
{
    private float end;

    public LTSeq append(LTDescr tween) { tween.delay += end; end = tween.delay + tween.duration; return this; }
    public LTSeq append(Action action) => append(LeanTween.delayedCall(0f, action));
}

public static class LeanTween
{
    private static readonly List<LTDescr> running = new List<LTDescr>();
    private static bool hooked;

    internal static void Add(LTDescr tween)
    {
        if (!hooked) { hooked = true; EngineLoop.FrameStarted += Update; }
        running.Add(tween);
    }

    private static void Update()
    {
        foreach (LTDescr tween in running.ToArray())
        {
            if (!running.Contains(tween)) continue;
            if ((object)tween.target != null && tween.target == null) { running.Remove(tween); continue; }
            if (tween.Advance(Time.deltaTime)) running.Remove(tween);
        }
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time) => new LTDescr(gameObject, time, d =>
    {
        Vector3 start = gameObject.transform.localScale;
        return e => gameObject.transform.localScale = Vector3.LerpUnclamped(start, to, e);
    });

    public static LTDescr scale(RectTransform rectTransform, Vector3 to, float time) => scale(rectTransform.gameObject, to, time);

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time) => new LTDescr(gameObject, time, d =>
        d.Float(gameObject.transform.localPosition.y, to, v =>
        {
            Vector3 p = gameObject.transform.localPosition;
            gameObject.transform.localPosition = new Vector3(p.x, v, p.z);
        }));

    /// <summary>Fades the object's UI graphic, or else its sprite.</summary>
    public static LTDescr alpha(GameObject gameObject, float to, float time) => new LTDescr(gameObject, time, d =>
    {
        Graphic graphic = gameObject.GetComponent<Graphic>();
        SpriteRenderer sprite = gameObject.GetComponent<SpriteRenderer>();
        Color color = graphic != null ? graphic.color : sprite != null ? sprite.color : Color.white;
        return d.Float(color.a, to, v =>
        {
            if (graphic != null) { Color c = graphic.color; c.a = v; graphic.color = c; }
            else if (sprite != null) { Color c = sprite.color; c.a = v; sprite.color = c; }
        });
    });

    public static LTDescr alphaCanvas(CanvasGroup canvasGroup, float to, float time) => new LTDescr(canvasGroup.gameObject, time, d =>
        d.Float(canvasGroup.alpha, to, v => canvasGroup.alpha = v));

    public static LTDescr value(float from, float to, float time) => new LTDescr(null, time, d => d.Float(from, to, v => { }));

    public static LTDescr delayedCall(float delay, Action action) => new LTDescr(null, delay, d => e => { }).setOnComplete(action);

    public static LTSeq sequence(bool initSequence = true) => new LTSeq();

    /// <summary>
    /// callOnComplete is ignored here, so cancelled tweens never run their onComplete. LeanTween
    /// calls onComplete when this flag is true.
    /// </summary>
    public static void cancel(GameObject gameObject, bool callOnComplete = false) => running.RemoveAll(t => t.target == gameObject);

    internal static Func<float, float> Ease(LeanTweenType type) => type switch
    {
        LeanTweenType.easeInOutSine => t => -(Mathf.Cos(Mathf.PI * t) - 1f) / 2f,
        LeanTweenType.easeInExpo => t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * t - 10f),
        LeanTweenType.easeOutExpo => t => t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t),
        LeanTweenType.easeOutBack => t => 1f + 2.70158f * Mathf.Pow(t - 1f, 3f) + 1.70158f * Mathf.Pow(t - 1f, 2f),
        LeanTweenType.easeOutElastic => t => t <= 0f ? 0f : t >= 1f ? 1f
            : Mathf.Pow(2f, -10f * t) * Mathf.Sin((t * 10f - 0.75f) * (2f * Mathf.PI / 3f)) + 1f,
        _ => t => t,
    };
}

/// <summary>LeanTween's extension methods on components.</summary>
public static class LeanTweenExt
{
    /// <summary>Slides a UI rect's anchored x to the given value.</summary>
    public static LTDescr LeanMoveX(this RectTransform rectTransform, float to, float time) => new LTDescr(rectTransform.gameObject, time, d =>
        d.Float(rectTransform.anchoredPosition.x, to, v => rectTransform.anchoredPosition = new Vector2(v, rectTransform.anchoredPosition.y)));
}
