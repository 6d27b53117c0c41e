using UnityEngine;

/// <summary>
/// A panel's tutorial: its steps are its children, and one is shown at a time.
/// </summary>
public class TutorialCanvas : MonoBehaviour
{
    /// <summary>The step shown; -1 before any.</summary>
    public int currentStep = -1;

    public void ShowTutorial(int step)
    {
        currentStep = step;
        for (int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(i == step);
    }
}
