/// <summary>
/// The values of EMenuType that ClippyTutorialManager.cs name.
/// </summary>
public enum EMenuType
{
    MATCHMAKING,
    SABOTAGEPANEL
}
