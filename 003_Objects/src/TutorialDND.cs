using UnityEngine;

/// <summary>The tutorial's do-not-disturb step: whether the player chose the do-not-disturb door.</summary>
public class TutorialDND : MonoBehaviour
{
    public static TutorialDND Instance => StaticInstanceHandler<TutorialDND>.Instance;

    /// <summary>Whether the do-not-disturb door is the one chosen.</summary>
    public bool ChosenDND { get; private set; }

    public void UpdateChosenDND(bool chosen) => ChosenDND = chosen;
}
