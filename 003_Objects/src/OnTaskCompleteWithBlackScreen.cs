using System;

/// <summary>
/// Raised when a task ends behind the black screen (the screen fades out as the task completes):
/// the panels that hear it finish their game.
/// </summary>
public static class OnTaskCompleteWithBlackScreen
{
    /// <summary>The panels that hear the black-screen completion.</summary>
    public static event Action Subscribed;

    /// <summary>A task completed behind the black screen: every listener is told.</summary>
    public static void Invoke() => Subscribed?.Invoke();
}
