using System.Collections;
using UnityEngine;

public partial class SimpleRoof
{
    private Coroutine fadeRoutine;

    /// <summary>Fades the roof's cover in (opaque) over the time given.</summary>
    public void Show(float fadeTime = 0.25f) => FadeTo(_opaque, fadeTime);

    /// <summary>Fades the roof's cover out (transparent) over the time given, showing the room under it.</summary>
    public void Hide(float fadeTime = 0.25f) => FadeTo(_transparent, fadeTime);

    private void FadeTo(Color target, float fadeTime)
    {
        if (fadeRoutine != null)
            StopCoroutine(fadeRoutine);

        if (fadeTime <= 0f || !isActiveAndEnabled)
        {
            _blackImage.color = target;
            return;
        }

        fadeRoutine = StartCoroutine(Fade(target, fadeTime));
    }

    private IEnumerator Fade(Color target, float fadeTime)
    {
        Color start = _blackImage.color;
        for (float t = 0f; t < fadeTime; t += Time.deltaTime)
        {
            _blackImage.color = Color.Lerp(start, target, t / fadeTime);
            yield return null;
        }

        _blackImage.color = target;
        fadeRoutine = null;
    }
}
