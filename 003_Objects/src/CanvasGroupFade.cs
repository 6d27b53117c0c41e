using System.Collections;
using UnityEngine;

/// <summary>
/// Fades its object's canvas group in each time the object is enabled: after delay, the alpha goes
/// from 0 to 1 over duration, in unscaled time.
/// </summary>
public class CanvasGroupFade : MonoBehaviour
{
    public float delay;
    public float duration;

    private void OnEnable()
    {
        CanvasGroup group = GetComponent<CanvasGroup>();
        if (group == null)
            group = gameObject.AddComponent<CanvasGroup>();
        StartCoroutine(FadeIn(group));
    }

    private IEnumerator FadeIn(CanvasGroup group)
    {
        group.alpha = 0f;
        if (delay > 0f)
            yield return new WaitForSecondsRealtime(delay);
        for (float time = 0f; time < duration; time += Time.unscaledDeltaTime)
        {
            group.alpha = time / duration;
            yield return null;
        }
        group.alpha = 1f;
    }
}
