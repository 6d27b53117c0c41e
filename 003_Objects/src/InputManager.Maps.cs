/// <summary>
/// The input map in use, by name, for the components that look up its actions themselves.
/// </summary>
public partial class InputManager
{
    /// <summary>The name of the current input mapping, which is also its action map's name.</summary>
    public string GetCurrentActionMap() => currentMapping.ToString();
}
