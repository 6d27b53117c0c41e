using System.Collections;
using UnityEngine;

/// <summary>The hallway's background in the knock sabotage: its wind (0 calm, 1 gust, 2 howling), on its animator.</summary>
public class HallwaySabotageBG : MonoBehaviour
{
    [SerializeField] private Animator animator;

    /// <summary>The wind state shown.</summary>
    public int WindState { get; private set; }

    /// <summary>Switches the wind to the state; with a duration the wind calms down again after it.</summary>
    public void ToggleWindState(int state, float duration = 0f)
    {
        StopAllCoroutines();
        SetWind(state);
        if (duration > 0f && isActiveAndEnabled)
            StartCoroutine(CalmAfter(duration));
    }

    private void SetWind(int state)
    {
        WindState = state;
        if (animator != null)
            animator.SetInteger("WindState", state);
    }

    private IEnumerator CalmAfter(float duration)
    {
        yield return new WaitForSeconds(duration);
        SetWind(0);
    }
}
