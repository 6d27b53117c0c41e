using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades the screen through its transition (a canvas group over everything): in, to cover a change
/// (the handlers waiting on OnTransitionCompletePerfect run once it is covered), and out again.
/// </summary>
public class TransitionEffectHandler : Singleton<TransitionEffectHandler>
{
    /// <summary>The alpha a fade changes by in a second.</summary>
    public const float FADE_SPEED = 2f;

    public CanvasGroup mainTransition;

    /// <summary>Run once, when the screen is covered by the next transition.</summary>
    public event Action OnTransitionCompletePerfect;

    public void StartTransitionPerfect(CanvasGroup transition, float speed) => StartCoroutine(C_FadeIn(transition, speed));

    public void FadeOutTransition(bool disableWhenDone) => StartCoroutine(C_FadeOut(mainTransition, FADE_SPEED, disableWhenDone));

    /// <summary>Covers the screen, loads the scene of that build index, and uncovers it.</summary>
    public void ChangeSceneWithFadeOutTransition(int buildIndex)
    {
        OnTransitionCompletePerfect += () =>
        {
            SceneManager.LoadScene(buildIndex);
            FadeOutTransition(false);
        };
        StartTransitionPerfect(mainTransition, FADE_SPEED);
    }

    private IEnumerator C_FadeIn(CanvasGroup transition, float speed)
    {
        transition.gameObject.SetActive(true);
        while (transition.alpha < 1f)
        {
            transition.alpha += speed * Time.unscaledDeltaTime;
            yield return null;
        }
        Action complete = OnTransitionCompletePerfect;
        OnTransitionCompletePerfect = null;
        complete?.Invoke();
    }

    private IEnumerator C_FadeOut(CanvasGroup transition, float speed, bool disableWhenDone)
    {
        while (transition.alpha > 0f)
        {
            transition.alpha -= speed * Time.unscaledDeltaTime;
            yield return null;
        }
        if (disableWhenDone) transition.gameObject.SetActive(false);
    }
}
