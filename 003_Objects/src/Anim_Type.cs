/// <summary>
/// The values of Anim_Type that SandboxSettingHandler.cs name.
/// </summary>
public enum Anim_Type
{
    OpenAndCloseColorPanel
}
