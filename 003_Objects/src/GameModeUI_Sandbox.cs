/*
 * Drives the sandbox mode's on-screen controls: bottom buttons that spawn a dummy goose or swap to
 * another entity, held zoom buttons that resize the main camera, a ghost toggle with its count,
 * and a crosshair a gamepad steers while an entity is controlled. Start wires the match and AI
 * events and the zoom triggers. Update advances the per-frame state (cooldowns, zoom, crosshair),
 * and FixedUpdate turns that state into which buttons can be pressed. The button handlers only set
 * cooldowns and flags, so the buttons' interactable state follows at the next FixedUpdate. A round
 * start locks the bottom buttons and a round stop unlocks them.
 */
using GooseGoosePlugin.Engine.AI;
using Handlers.GameHandlers.PlayerHandlers;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Managers;

public partial class GameModeUI_Sandbox : GameModeUI
{
    /// <summary>
    /// Orthographic size added or taken each frame while a zoom button is held; it is also the
    /// smallest size the zoom allows.
    /// </summary>
    private const float ZOOM_SPEED = 0.04f;

    /// <summary>
    /// Scales the left stick's reading each frame: a full tilt right moves the crosshair 10 units
    /// per frame.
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

    private Image controlEntityCrosshair;

    private TextMeshProUGUI controlEntityCrosshairHintText;

    private bool isHoldingZoomIn;

    private bool isHoldingZoomOut;

    /// <summary>
    /// True while either zoom button is held; Update changes the camera only while it is set.
    /// </summary>
    private bool isZooming;

    /// <summary>
    /// Set by EnableControlEntityCrosshair and cleared by StopControllingEntity, which a round
    /// start also calls; gates the stick steering and the crosshair position.
    /// </summary>
    private bool isControllingEntity;

    /// <summary>
    /// Seconds left before the next spawn; Update counts it down to 0.
    /// </summary>
    private float spawnEntityCooldown;

    private float swapToEntityCooldown;

    /// <summary>
    /// Copied to the bottom buttons' canvas group each FixedUpdate; true after OnStartGame or a
    /// round stop, false during a round.
    /// </summary>
    private bool bottomButtonsInteractable;

    /// <summary>The seconds between two spawns, and between two swaps, of the bottom buttons.</summary>
    private const float SPAWN_ENTITY_COOLDOWN = 1f;

    private const float SWAP_TO_ENTITY_COOLDOWN = 1f;

    /// <summary>Whether the ghosts show, and the camera's size before any zoom.</summary>
    private bool ghostsVisible = true;

    private float defaultZoom;

    public Boolean IsZooming
    {
        get { return isZooming; }
    }

    /// <summary>
    /// Looks up the scene's SandboxManager on first use and caches it in sandboxManager; while none
    /// is found it returns null and searches again on the next access.
    /// </summary>
    private SandboxManager Sandbox => sandboxManager != null ? sandboxManager : sandboxManager = FindObjectOfType<SandboxManager>();

    /// <summary>
    /// The HUD hears the match (rounds, deaths, respawns, the AIs' comings and goings), its zoom buttons are held
    /// (press and release), and the camera's size is kept for the zoom's reset.
    /// </summary>
    private void Start()
    {
        Managers.GameManagers.GameManager game = Managers.GameManagers.GameManager.Instance;
        if (game != null)
        {
            // The lambda drops the event's argument to fit the parameterless OnRoundStart.
            game.OnRoundStart += _ => OnRoundStart();
            game.OnRoundStop += OnRoundStop;
            game.OnPlayerRespawn += OnPlayerRespawn;
            game.OnPlayerDeath += OnPlayerDeath;
        }
        if (Managers.GameManagers.AIEntityManager.HasInstance)
        {
            Managers.GameManagers.AIEntityManager.Instance.OnSpawn += OnAISpawn;
            Managers.GameManagers.AIEntityManager.Instance.OnDespawn += OnAIDespawn;
        }
        // Despawns reported by the network manager go to the same handler as the AI manager's, so
        // the count and the ghost button refresh either way.
        InnerNetworkManager.OnAIDespawn += OnAIDespawn;
        AddTrigger(zoomInButton, ZoomInPressed, ZoomInReleased);
        AddTrigger(zoomOutButton, ZoomOutPressed, ZoomOutReleased);
        // Without a main camera here defaultZoom stays 0, and ResetZoom then leaves the camera
        // alone.
        if (Camera.main != null) defaultZoom = Camera.main.orthographicSize;
        UpdateDummyCountText();
        UpdateGhostButtonVisibility();
    }

    /// <summary>A zoom button zooms while held: its press and its release.</summary>
    private void AddTrigger(EventTrigger trigger, Action pressed, Action released)
    {
        if (trigger == null) return;
        var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
        // The button's own action runs before OnEventTriggerData so that isZooming is recomputed
        // from the held flags it has just set.
        down.callback.AddListener(data => { pressed(); OnEventTriggerData(data); });
        var up = new EventTrigger.Entry { eventID = EventTriggerType.PointerUp };
        up.callback.AddListener(data => { released(); OnEventTriggerData(data); });
        trigger.triggers.Add(down);
        trigger.triggers.Add(up);
    }

    private void OnDestroy()
    {
        InnerNetworkManager.OnAIDespawn -= OnAIDespawn;
        if (sandboxManager != null) sandboxManager.OnHUDVisibilityChanged -= ToggleHUDVisibility;
    }

    /// <summary>The cooldowns run down; a held zoom button zooms; a gamepad steers the entity's crosshair.</summary>
    private void Update()
    {
        // Both cooldowns fall by the frame time and stop at 0: a 1-second cooldown ends after
        // about 60 frames at 60 fps.
        spawnEntityCooldown = Mathf.Max(0f, spawnEntityCooldown - Time.deltaTime);
        swapToEntityCooldown = Mathf.Max(0f, swapToEntityCooldown - Time.deltaTime);
        // A fixed step per frame: holding zoom out at size 5 gives 5.04, holding both cancels out,
        // and zooming in from 0.05 is clamped to 0.04 instead of 0.01.
        if (isZooming && Camera.main != null)
            Camera.main.orthographicSize = Mathf.Max(ZOOM_SPEED, Camera.main.orthographicSize + (isHoldingZoomOut ? ZOOM_SPEED : 0f) - (isHoldingZoomIn ? ZOOM_SPEED : 0f));
        // Moves the crosshair by the stick vector times 10, so a stick at (0.5, -1) shifts it 5
        // right and 10 down each frame.
        if (isControllingEntity && controlEntityCrosshair != null && UnityEngine.InputSystem.Gamepad.current != null)
            controlEntityCrosshair.rectTransform.position += (Vector3)(UnityEngine.InputSystem.Gamepad.current.leftStick.ReadValue() * CONTROLLER_CROSSHAIR_SPEED);
    }

    /// <summary>The bottom buttons can be used once their cooldown is over (the swap only with an entity to swap to).</summary>
    private void FixedUpdate()
    {
        // The buttons read state here instead of being set by each handler, so a spawn's cooldown
        // greys its button at the next physics step.
        if (bottomButtonsCanvasGroup != null) bottomButtonsCanvasGroup.interactable = bottomButtonsInteractable;
        if (spawnDummyButton != null) spawnDummyButton.interactable = spawnEntityCooldown <= 0f;
        // The swap needs the cooldown over and at least one entity the sandbox allows swapping to.
        if (swapToEntityButton != null) swapToEntityButton.interactable = swapToEntityCooldown <= 0f && Sandbox != null && Sandbox.CanAnyEntityBeSwappedTo();
    }

    /// <summary>
    /// Called when the game starts: unlocks the bottom buttons and refreshes the dummy count, the
    /// ghost button and its icon.
    /// </summary>
    public void OnStartGame()
    {
        bottomButtonsInteractable = true;
        UpdateDummyCountText();
        UpdateGhostButtonVisibility();
        UpdateGhostVisibilityButtonSprite();
    }

    /// <summary>A round is played as a match: the bottom buttons and the steering stop until it ends.</summary>
    public void OnRoundStart()
    {
        // Ending the steering also hides the crosshair.
        StopControllingEntity();
        bottomButtonsInteractable = false;
    }

    public void OpenMapSettings()
    {
        Sandbox.GetSandboxSettingHandler().OpenMapSettings();
    }

    public void OpenSandboxSettingHandler()
    {
        Sandbox.GetSandboxSettingHandler().OpenPanel();
    }

    /// <summary>The ghosts show or hide (their pictures), and the button shows which.</summary>
    public void ToggleGhostVisibility()
    {
        // The flag flips before the loop so each ghost's renderers and the button icon get the new
        // state; inactive children are included, and only the entities present now are changed.
        ghostsVisible = !ghostsVisible;
        foreach (PlayableEntity entity in Managers.Sandbox.AllPlayableEntities)
            if (entity != null && entity.IsGhost)
                foreach (SpriteRenderer picture in entity.GetComponentsInChildren<SpriteRenderer>(true))
                    picture.enabled = ghostsVisible;
        UpdateGhostVisibilityButtonSprite();
    }

    public void OpenLocalPlayerSettings()
    {
        Sandbox.GetSandboxPlayerSettingsMenu().OpenLocalPlayerMenu();
    }

    /// <summary>A dummy goose comes in near the local player, when one may (once the cooldown is over).</summary>
    public void SpawnDummyGoose()
    {
        // A press during the cooldown, or when the sandbox forbids spawning, does nothing and does
        // not restart the cooldown.
        if (spawnEntityCooldown > 0f || !Sandbox.CanSpawnDummyGoose()) return;
        spawnEntityCooldown = SPAWN_ENTITY_COOLDOWN;
        Managers.GameManagers.AIEntityManager ai = Managers.GameManagers.AIEntityManager.Instance;
        // The current dummy count becomes the new dummy's number: with 2 dummies present it gets
        // 2, with a fresh GUID string as its id.
        int number = ai.GetAIEntitiesCount(EAIEntityType.DUMMY);
        // The dummy appears at the local player's position.
        ai.SpawnAIEntity(new AIEntityData(number, Guid.NewGuid().ToString(), EAIEntityType.DUMMY), PlayerManager.LocalEntity.transform.position,
            0f, false, default, null, null);
        UpdateDummyCountText();
    }

    /// <summary>The crosshair that steers an entity shows (made on first use).</summary>
    public void EnableControlEntityCrosshair()
    {
        // The crosshair is instantiated once, under the frame if set or else under this object,
        // and reused by later calls; its hint text is the first TextMeshProUGUI in it, inactive
        // ones included.
        if (controlEntityCrosshair == null && controlEntityCrosshairPrefab != null)
        {
            controlEntityCrosshair = Instantiate(controlEntityCrosshairPrefab, frame != null ? frame : transform);
            controlEntityCrosshairHintText = controlEntityCrosshair.GetComponentInChildren<TextMeshProUGUI>(true);
        }
        if (controlEntityCrosshair != null) controlEntityCrosshair.gameObject.SetActive(true);
        // Set even when no crosshair could be made; GetEntityCrosshairPosition then returns the
        // zero vector.
        isControllingEntity = true;
    }

    public void StopControllingEntity()
    {
        isControllingEntity = false;
        // Only hidden, not destroyed, so the next EnableControlEntityCrosshair reuses it.
        if (controlEntityCrosshair != null) controlEntityCrosshair.gameObject.SetActive(false);
    }

    public void SwapToNextEntity()
    {
        // The same gate as the swap button in FixedUpdate, checked again here because the button's
        // interactable state can trail by a physics step.
        if (swapToEntityCooldown > 0f || !Sandbox.CanAnyEntityBeSwappedTo()) return;
        swapToEntityCooldown = SWAP_TO_ENTITY_COOLDOWN;
        Sandbox.SwapToNextEntity();
    }

    public void ZoomInPressed()
    {
        isHoldingZoomIn = true;
        isZooming = true;
    }

    public void ZoomInReleased()
    {
        isHoldingZoomIn = false;
        // Releasing one button keeps the zoom running if the other is still held.
        isZooming = isHoldingZoomOut;
    }

    public void ZoomOutPressed()
    {
        isHoldingZoomOut = true;
        isZooming = true;
    }

    public void ZoomOutReleased()
    {
        isHoldingZoomOut = false;
        isZooming = isHoldingZoomIn;
    }

    public void ResetZoom()
    {
        // Clears the held flags too, so a button still held does not keep zooming after the reset.
        isHoldingZoomIn = isHoldingZoomOut = isZooming = false;
        if (Camera.main != null && defaultZoom > 0f) Camera.main.orthographicSize = defaultZoom;
    }

    /// <summary>The sandbox's HUD (its frame and bottom buttons) shows or hides.</summary>
    public void ToggleHUDVisibility(Boolean isVisible)
    {
        if (frame != null) frame.gameObject.SetActive(isVisible);
        if (bottomButtonsCanvasGroup != null)
        {
            // The bottom buttons hide by alpha and raycast blocking, not deactivation, so their
            // GameObject stays active and FixedUpdate keeps setting their interactable state.
            bottomButtonsCanvasGroup.alpha = isVisible ? 1f : 0f;
            bottomButtonsCanvasGroup.blocksRaycasts = isVisible;
        }
    }

    public void UpdateGhostVisibilityButtonSprite()
    {
        if (toggleGhostVisibilityButton != null && toggleGhostVisibilityButton.image != null)
            toggleGhostVisibilityButton.image.sprite = ghostsVisible ? ghostsVisibleIcon : ghostsHiddenIcon;
    }

    /// <summary>
    /// Reopens the bottom buttons once a round ends.
    /// </summary>
    private void OnRoundStop()
    {
        bottomButtonsInteractable = true;
    }

    private void OnPlayerRespawn(PlayableEntity _respawningPlayer)
    {
        UpdateGhostButtonVisibility();
    }

    private void OnPlayerDeath(Boolean _isKillerKnown, PlayableEntity _killer, PlayableEntity _killed)
    {
        UpdateGhostButtonVisibility();
    }

    private void OnAISpawn(AIController _spawned)
    {
        UpdateDummyCountText();
        UpdateGhostButtonVisibility();
    }

    /// <summary>
    /// The despawned AI is passed on so both refreshes leave it out of their counts.
    /// </summary>
    private void OnAIDespawn(AIController _despawned, EAIStopReason _stopReason)
    {
        UpdateDummyCountText(_despawned);
        UpdateGhostButtonVisibility(_despawned);
    }

    private void UpdateDummyCountText(AIController ignoreController = null)
    {
        if (dummyCountText == null) return;
        // Counts dummies through the AI manager, leaving out ignoreController when given; without
        // a manager the count is 0.
        int dummies = Managers.GameManagers.AIEntityManager.HasInstance
            ? Managers.GameManagers.AIEntityManager.Instance.GetAIEntitiesCount(EAIEntityType.DUMMY, ignoreController != null ? new System.Collections.Generic.List<AIController> { ignoreController } : new System.Collections.Generic.List<AIController>())
            : 0;
        // Shows the count over the cap, e.g. 3 dummies give 3, a slash, then CST_MAX_AIS_TO_SPAWN.
        dummyCountText.text = $"{dummies}/{SandboxManager.CST_MAX_AIS_TO_SPAWN}";
    }

    /// <summary>The ghosts' button shows while there are ghosts, with their count.</summary>
    private void UpdateGhostButtonVisibility(AIController ignoreController = null)
    {
        int ghosts = 0;
        foreach (PlayableEntity entity in Managers.Sandbox.AllPlayableEntities)
            if (entity != null && entity.IsGhost && (ignoreController == null || entity.gameObject != ignoreController.gameObject))
                ghosts++;
        if (ghostsCountText != null) ghostsCountText.text = ghosts.ToString();
        // The button hides at zero ghosts and shows at one or more.
        if (toggleGhostVisibilityButton != null) toggleGhostVisibilityButton.gameObject.SetActive(ghosts > 0);
    }

    /// <summary>
    /// Where the crosshair steering an entity is; the zero vector when none is steered.
    /// </summary>
    public Vector2 GetEntityCrosshairPosition()
    {
        // Returns the crosshair's world position from its RectTransform.
        return isControllingEntity && controlEntityCrosshair != null ? (Vector2)controlEntityCrosshair.rectTransform.position : Vector2.zero;
    }

    public Boolean IsControllingEntity()
    {
        return isControllingEntity;
    }

    private void DisableSandboxGamepadNavigation()
    {
        ToggleSandboxGamepadNavigation(false);
    }

    /// <summary>The gamepad moves over the sandbox's HUD, or is blocked from it.</summary>
    private void ToggleSandboxGamepadNavigation(Boolean enable)
    {
        // The blocker is switched on when navigation is off, and off when it is on.
        gamepadNavEnabled = enable;
        if (gamepadBlocker != null) gamepadBlocker.Toggle(!enable);
    }

    public GameModeUI_Sandbox()
    {
    }

    /// <summary>A zoom button's press or release: the zoom goes on while either is held.</summary>
    private void OnEventTriggerData(BaseEventData data)
    {
        // Recomputed after each press or release from both held flags, so isZooming is true
        // exactly while at least one is held.
        isZooming = isHoldingZoomIn || isHoldingZoomOut;
    }
}
