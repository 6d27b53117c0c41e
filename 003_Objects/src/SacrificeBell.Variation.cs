using UnityEngine;

public partial class SacrificeBell
{
    /// <summary>The bell's variation (its look and animations), as its handler sets it up.</summary>
    public int Variation { get; private set; }

    /// <summary>Sets the bell up as the variation given; its animator plays that variation.</summary>
    public void Initialize(int variation)
    {
        Variation = variation;
        if (TryGetComponent(out Animator animator))
            animator.SetInteger("variation", variation);
    }
}
