using DG.Tweening;
using UnityEngine;

/// <summary>Opens a panel with a short grow tween and closes it with a shrink (then switches it off).</summary>
public class TweenHandler : MonoBehaviour
{
    [SerializeField] private float duration = 0.2f;

    private bool active;

    /// <summary>Whether the panel is open (or opening).</summary>
    public bool GetActive() => active;

    /// <summary>Opens the panel (true), or closes it (false).</summary>
    public void SetActive(bool open)
    {
        if (!open)
        {
            SetClose();
            return;
        }

        active = true;
        gameObject.SetActive(true);
        transform.DOKill();
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, duration);
    }

    /// <summary>Closes the panel: it shrinks, then is switched off (a close under way runs on).</summary>
    public void SetClose()
    {
        if (!active && DOTween.IsTweening(transform))
            return;
        active = false;
        transform.DOKill();
        transform.DOScale(Vector3.zero, duration).OnComplete(() =>
        {
            if (!active)
                gameObject.SetActive(false);
        });
    }
}
