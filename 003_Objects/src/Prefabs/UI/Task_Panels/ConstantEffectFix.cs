using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>Restarts an effect that plays on its own (its animator) from the start when asked.</summary>
    public class ConstantEffectFix : MonoBehaviour
    {
        [SerializeField] private Animator effectAnimator;

        public void ResetEffect()
        {
            Animator animator = effectAnimator != null ? effectAnimator : GetComponent<Animator>();
            if (animator == null) return;
            animator.Rebind();
            animator.Update(0f);
        }
    }
}
