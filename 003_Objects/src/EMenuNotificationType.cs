/// <summary>
/// The values of EMenuNotificationType that ClippyTutorialManager.cs name.
/// </summary>
public enum EMenuNotificationType
{
    TUTORIAL
}
