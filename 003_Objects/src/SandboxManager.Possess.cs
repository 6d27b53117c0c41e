using UnityEngine.InputSystem;

public partial class SandboxManager
{
    /// <summary>
    /// The possession is cleared: the possessed body's trail lets go of what it held, and no
    /// entity stays marked as the closest one or shows the controller bind.
    /// </summary>
    private void ClearPossessContext()
    {
        var trail = Managers.UIManager.PossessContext != null ? Managers.UIManager.PossessContext.GetTrail() : null;
        if (trail != null)
        {
            trail.SetTarget();
            trail.SetIsUsingTrail(false);
        }
        lastClosestEntity = null;
        displayControllerBind = false;
    }

    /// <summary>The setup's settings were sent: the lobby's settings are applied here.</summary>
    private void Callback() => OnLobbySettingsUpdate();

    /// <summary>A gamepad was plugged in: the input manager gets its controller behaviour (once).</summary>
    private void OnGamepadAdded(Gamepad gamepad)
    {
        if (InputManager.Instance.gameObject.GetComponent<ConnectInputControllerBehavior>() == null)
            InputManager.Instance.gameObject.AddComponent<ConnectInputControllerBehavior>();
    }
}
