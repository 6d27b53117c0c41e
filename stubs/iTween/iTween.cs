// Stand-in for iTween (the tweening library): MoveTo with a hash of settings, run as a coroutine on a component added
// to the moved object, calling its oncomplete method by message when done.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInQuint, easeOutQuint, easeInOutQuint }

    public enum LoopType { none, loop, pingPong }

    /// <summary>Settings as name, value, name, value...</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Moves the object to the position given (or to x, y, z, each alone), over time after delay.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.StartCoroutine(tween.Move(args));
    }

    private IEnumerator Move(Hashtable args)
    {
        float delay = args.ContainsKey("delay") ? System.Convert.ToSingle(args["delay"]) : 0f;
        // This stub sets the duration only from time and ignores speed. iTween itself can derive
        // the duration from a speed setting.
        float time = args.ContainsKey("time") ? System.Convert.ToSingle(args["time"]) : 1f;
        // A missing easetype falls back to easeOutQuad in this stub, whereas iTween's own default
        // is easeOutExpo. An easetype given as a string, which iTween accepts, fails this cast
        // here.
        EaseType ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutQuad;
        LoopType loop = args.ContainsKey("looptype") ? (LoopType)args["looptype"] : LoopType.none;

        if (delay > 0f)
            yield return new WaitForSeconds(delay);

        Vector3 from = transform.position;
        Vector3 to = args.ContainsKey("position") ? (Vector3)args["position"] : from;
        if (args.ContainsKey("x")) to.x = System.Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) to.y = System.Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) to.z = System.Convert.ToSingle(args["z"]);

        do
        {
            for (float t = 0f; t < time; t += Time.deltaTime)
            {
                transform.position = Vector3.LerpUnclamped(from, to, Ease(ease, t / time));
                yield return null;
            }
            transform.position = to;
            if (loop == LoopType.pingPong)
                (from, to) = (to, from);
            else if (loop == LoopType.loop)
                transform.position = from;
        }
        while (loop != LoopType.none);

        if (args.ContainsKey("oncomplete"))
        {
            GameObject receiver = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
            if (args.ContainsKey("oncompleteparams"))
                receiver.SendMessage((string)args["oncomplete"], args["oncompleteparams"]);
            else
                receiver.SendMessage((string)args["oncomplete"]);
        }
        Destroy(this);
    }

    private static float Ease(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeInOutQuad: return t < 0.5f ? 2f * t * t : 1f - Mathf.Pow(-2f * t + 2f, 2f) / 2f;
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
            case EaseType.easeInQuint: return Mathf.Pow(t, 5f);
            case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
            default: return t < 0.5f ? 16f * Mathf.Pow(t, 5f) : 1f - Mathf.Pow(-2f * t + 2f, 5f) / 2f;
        }
    }
}
