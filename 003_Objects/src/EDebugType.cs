/// <summary>
/// The values of EDebugType that ClippyTutorialManager.cs name.
/// </summary>
public enum EDebugType
{
    TUTORIAL,
    COMPONENTS
}
