using System;

/// <summary>
/// Tells the tutorial what the player did: OnLoungeDoorsClicked is raised when a lounge door's do-not-disturb is toggled.
/// </summary>
public class ForTutorialListener : Singleton<ForTutorialListener>
{
    public event Action LoungeDoorsClicked;

    public void OnLoungeDoorsClicked() => LoungeDoorsClicked?.Invoke();
}
