public partial class SandboxPlayerSettingsMenu
{
    /// <summary>Whether the menu shows an entity's settings.</summary>
    public bool IsOpen => entity != null;
}
