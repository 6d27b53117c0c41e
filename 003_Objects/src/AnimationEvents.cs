using UnityEngine;

/// <summary>Put on an animated effect (a poof): once its animation has played it hides itself when asked.</summary>
public class AnimationEvents : MonoBehaviour
{
    /// <summary>Hide the object once its animation is done.</summary>
    public bool makeInvisibleOnAnimationDone;

    private Animator animator;

    private void Awake() => animator = GetComponentInChildren<Animator>();

    private void Update()
    {
        if (!makeInvisibleOnAnimationDone || animator == null) return;
        if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f) gameObject.SetActive(false);
    }

    /// <summary>Called by the animation's last frame: the object hides when asked.</summary>
    public void OnAnimationDone()
    {
        if (makeInvisibleOnAnimationDone) gameObject.SetActive(false);
    }
}
