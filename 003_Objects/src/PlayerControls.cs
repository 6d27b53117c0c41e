/// <summary>
/// The player's input actions, the wrapper the Input System generates from the actions asset; InputManager
/// holds one.
/// </summary>
public partial class PlayerControls {
}
