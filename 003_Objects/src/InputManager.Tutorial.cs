using UnityEngine.InputSystem;

/// <summary>
/// The look sensitivity, whether the player uses a keyboard, and the players' devices polled
/// again.
/// </summary>
public partial class InputManager
{
    public float lookSensitivity = 40f;

    /// <summary>The gamepads found when last polled.</summary>
    public int polledGamepads;

    public bool IsUsingKeyboard => Keyboard.current != null && Gamepad.current == null;

    public void UpdateSensitivty(float sensitivity) => lookSensitivity = sensitivity;

    public void PollPlayers() => polledGamepads = Gamepad.all.Count;
}
