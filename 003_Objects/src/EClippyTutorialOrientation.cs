/// <summary>
/// The values of EClippyTutorialOrientation that ClippyTutorialManager.cs name.
/// </summary>
public enum EClippyTutorialOrientation
{
    LEFT
}
