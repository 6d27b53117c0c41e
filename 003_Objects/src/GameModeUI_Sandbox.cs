using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers.PlayerHandlers;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Sandbox HUD covering bottom buttons, zoom, the crosshair for steering dummy characters and
/// gamepad navigation.
/// </summary>
public partial class GameModeUI_Sandbox : GameModeUI
{
    /// <summary>
    /// Zoom step per update while a zoom button is held; keep it small so holding the button zooms
    /// smoothly.
    /// </summary>
    private const float ZOOM_SPEED = 0.04f;

    /// <summary>
    /// Crosshair movement per update when a gamepad steers it, far larger than the zoom step.
    /// </summary>
    private const float CONTROLLER_CROSSHAIR_SPEED = 10f;

    [SeparatorAttribute("Sandbox UI", true)]
    [SerializeField]
    private RectTransform frame;

    [Header("Bottom Buttons")]
    [SerializeField]
    private CanvasGroup bottomButtonsCanvasGroup;

    [SerializeField]
    private ControllerBindShower bottomButtonBindShower;

    [SerializeField]
    private Button toggleGhostVisibilityButton;

    [SerializeField]
    private TextMeshProUGUI ghostsCountText;

    [SerializeField]
    private Sprite ghostsVisibleIcon;

    [SerializeField]
    private Sprite ghostsHiddenIcon;

    [SerializeField]
    private Button spawnDummyButton;

    [SerializeField]
    private Button swapToEntityButton;

    [Header("Dummy Goose Controls")]
    [SerializeField]
    private TextMeshProUGUI dummyCountText;

    [SerializeField]
    private Image controlEntityCrosshairPrefab;

    [Header("Zoom Buttons")]
    [SerializeField]
    private Image zoomInButtonIcon;

    /// <summary>
    /// An EventTrigger rather than a Button, so press and release can be seen apart and the zoom
    /// can last while the button is held.
    /// </summary>
    [SerializeField]
    private EventTrigger zoomInButton;

    [SerializeField]
    private Image zoomOutButtonIcon;

    [SerializeField]
    private EventTrigger zoomOutButton;

    [SeparatorAttribute("Gamepad", true)]
    [SerializeField]
    private GamepadNavHelper gamepadNavHelper;

    [SerializeField]
    private GamepadNavigationHelperCollection gamepadNavigationCollection;

    [SerializeField]
    private GenericUIHandler gamepadBlocker;

    private bool gamepadNavEnabled;

    /// <summary>
    /// Built at runtime from controlEntityCrosshairPrefab, so it stays null until the crosshair is
    /// first enabled.
    /// </summary>
    private Image controlEntityCrosshair;

    private TextMeshProUGUI controlEntityCrosshairHintText;

    private bool isHoldingZoomIn;

    private bool isHoldingZoomOut;

    private bool isZooming;

    private bool isControllingEntity;

    /// <summary>
    /// Cooldowns for spawning and swapping, which limit how often the bottom buttons can be used.
    /// </summary>
    private float spawnEntityCooldown;

    private float swapToEntityCooldown;

    private bool bottomButtonsInteractable;

    /// <summary>
    /// Always false as written, whatever isZooming holds.
    /// </summary>
    public Boolean IsZooming
    {
        get { return false; }
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }

    private void Update()
    {
    }

    private void FixedUpdate()
    {
    }

    public void OnStartGame()
    {
    }

    public void OnRoundStart()
    {
    }

    public void OpenMapSettings()
    {
    }

    public void OpenSandboxSettingHandler()
    {
    }

    public void ToggleGhostVisibility()
    {
    }

    public void OpenLocalPlayerSettings()
    {
    }

    public void SpawnDummyGoose()
    {
    }

    public void EnableControlEntityCrosshair()
    {
    }

    public void StopControllingEntity()
    {
    }

    public void SwapToNextEntity()
    {
    }

    public void ZoomInPressed()
    {
    }

    public void ZoomInReleased()
    {
    }

    public void ZoomOutPressed()
    {
    }

    public void ZoomOutReleased()
    {
    }

    public void ResetZoom()
    {
    }

    public void ToggleHUDVisibility(Boolean isVisible)
    {
    }

    public void UpdateGhostVisibilityButtonSprite()
    {
    }

    private void OnRoundStop()
    {
    }

    private void OnPlayerRespawn(PlayableEntity _respawningPlayer)
    {
    }

    private void OnPlayerDeath(Boolean _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
    {
    }

    private void OnAISpawn(AIController _spawned)
    {
    }

    private void OnAIDespawn(AIController _despawned, EAIStopReason _stopReason)
    {
    }

    /// <summary>
    /// When ignoreController is given it is left out of the count, so a controller that is
    /// despawning can be excluded before it is gone.
    /// </summary>
    private void UpdateDummyCountText(AIController ignoreController = null)
    {
    }

    private void UpdateGhostButtonVisibility(AIController ignoreController = null)
    {
    }

    /// <summary>
    /// Returns the zero vector as written, whether or not an entity is being controlled.
    /// </summary>
    public Vector2 GetEntityCrosshairPosition()
    {
        return default(Vector2);
    }

    public Boolean IsControllingEntity()
    {
        return false;
    }

    private void DisableSandboxGamepadNavigation()
    {
    }

    private void ToggleSandboxGamepadNavigation(Boolean enable)
    {
    }

    public GameModeUI_Sandbox()
    {
    }

    private void OnEventTriggerData(BaseEventData data)
    {
    }
}
