using Handlers.GameHandlers;
using TMPro;
using UnityEngine;

/// <summary>The sandbox HUD's room: its name, the mode and setup it shows.</summary>
public partial class GameModeUI_Sandbox
{
    [SerializeField]
    private TextMeshProUGUI roomName;

    private SandboxManager sandboxManager;
    private GameModeSetup_Sandbox sandboxSetup;

    /// <summary>The text of the room's name.</summary>
    public TextMeshProUGUI RoomName => roomName;

    /// <summary>The HUD shows the mode with its setup, and follows the mode's HUD visibility.</summary>
    public void Initialize(SandboxManager manager, GameModeSetup_Sandbox setup)
    {
        if (sandboxManager != null)
            sandboxManager.OnHUDVisibilityChanged -= ToggleHUDVisibility;
        sandboxManager = manager;
        sandboxSetup = setup;
        manager.OnHUDVisibilityChanged += ToggleHUDVisibility;
    }
}
