/// <summary>
/// The values of EModalSprites that ClippyTutorialManager.cs name.
/// </summary>
public enum EModalSprites
{
    HUD
}
