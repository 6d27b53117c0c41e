using System;

/// <summary>The tutorial's steps: the step the player is on, moved on as the player does what it asks.</summary>
public class TutorialGameModeHandler : Singleton<TutorialGameModeHandler>
{
    /// <summary>The step the player is on (0 is the first).</summary>
    public int CurrentStep { get; private set; }

    /// <summary>Raised with the new step when the tutorial moves on.</summary>
    public event Action<int> OnStepChanged;

    /// <summary>The tutorial moves to its next step.</summary>
    public void NextStep()
    {
        CurrentStep++;
        OnStepChanged?.Invoke(CurrentStep);
    }
}
