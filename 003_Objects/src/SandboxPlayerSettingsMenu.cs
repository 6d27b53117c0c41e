using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class SandboxPlayerSettingsMenu : MonoBehaviour
{
    #region Private Const Fields

    /// <summary>
    /// Indices into allButtons used by the gamepad navigation; they must match the order of buttons
    /// set in the inspector.
    /// </summary>
    private const byte SWAP_TO_ENTITY_BUTTON_INDEX = 1;
    private const byte START_MOVEMENT_CONTROL_BUTTON_INDEX = 2;
    private const byte TELEPORT_ALL_ENTITIES_BUTTON_INDEX = 3;
    private const byte REMOVE_ENTITY_BUTTON_INDEX = 6;

    #endregion

    #region Private Member Fields

    /// <summary>
    /// Entity whose settings are shown; used to tell which player the open panel belongs to.
    /// </summary>
    protected PlayableEntity entity;

    [SerializeField] protected Animator settingsMenu;
    [SerializeField] protected RectTransform mainFrame;
    [SerializeField] protected TextMeshProUGUI titleText;
    [SerializeField] protected Button[] allButtons;

    [Header("Change Role")]
    [SerializeField] protected Image changeRoleFrame;
    [SerializeField] protected Image changeRoleIcon;

    [Header("SwithEntityLifeState")]
    [SerializeField] protected Image lifeStateIcon;
    [SerializeField] protected TextMeshProUGUI lifeStateText;
    [SerializeField] protected Sprite reviveSprite;
    [SerializeField] protected Sprite killSprite;

    [Header("Gamepad Navigation")]
    [SerializeField] protected GamepadNavHelper gamepadNavHelper;

    #endregion

    #region Main Methods

    /// <summary>The mode this menu belongs to.</summary>
    private SandboxManager Sandbox => FindObjectOfType<SandboxManager>();

    /// <summary>The menu starts closed, its buttons on the gamepad's navigation.</summary>
    private void Start()
    {
        SetGamepadNavigation();
        CloseSettingPanelInstantly();
    }

    private void OnDestroy()
    {
        
    }

    private void OnDisable()
    {
        UnSelectEntity();
    }

    /// <summary>An entity that is gone closes its settings.</summary>
    private void Update()
    {
        if (entity is null) return;
        if (entity == null)
            CloseSettingsPanel();
    }

    /// <summary>The menu's frame stays over its entity on the screen.</summary>
    private void FixedUpdate()
    {
        if (entity == null || mainFrame == null || Camera.main == null) return;
        mainFrame.position = Camera.main.WorldToScreenPoint(entity.transform.position);
    }

    #endregion

    #region Open/Close Panel

    public void OpenLocalPlayerMenu()
    {
        entity = PlayerManager.LocalEntity;
        OpenSettingsPanel();
    }

    /// <summary>
    /// Opens the panel for a test player rather than the local one.
    /// </summary>
    public void OpenDummyPlayerMenu(PlayableEntity _entity)
    {
        entity = _entity;
        OpenSettingsPanel();
    }

    /// <summary>
    /// True when the panel is showing settings for the given entity.
    /// </summary>
    public bool IsSettingsPanelOpenForEntity(PlayableEntity _entity)
    {
        return IsOpen && entity == _entity;
    }

    /// <summary>
    /// The panel shows its entity: its name, the life state it can be switched to, and the actions that apply to it
    /// (another entity may be swapped to and removed).
    /// </summary>
    private void OpenSettingsPanel()
    {
        if (entity == null) return;
        mainFrame.gameObject.SetActive(true);
        if (settingsMenu != null) settingsMenu.SetBool("IsOpen", true);
        titleText.text = entity.Nickname;
        lifeStateIcon.sprite = entity.IsDead ? reviveSprite : killSprite;
        bool other = entity != PlayerManager.LocalEntity;
        if (allButtons.Length > REMOVE_ENTITY_BUTTON_INDEX)
        {
            allButtons[SWAP_TO_ENTITY_BUTTON_INDEX].interactable = other && Sandbox != null && Sandbox.CanSwapToEntity(entity);
            allButtons[START_MOVEMENT_CONTROL_BUTTON_INDEX].interactable = other;
            allButtons[REMOVE_ENTITY_BUTTON_INDEX].interactable = other;
        }
    }

    public void UnSelectEntity()
    {
        entity = null;
    }

    /// <summary>
    /// Pass false to close the panel while keeping the entity selected.
    /// </summary>
    public void CloseSettingsPanel(bool unSelectEntity = true)
    {
        if (settingsMenu != null) settingsMenu.SetBool("IsOpen", false);
        if (mainFrame != null) mainFrame.gameObject.SetActive(false);
        if (unSelectEntity) UnSelectEntity();
    }

    /// <summary>
    /// Closes without waiting on the menu animation.
    /// </summary>
    public void CloseSettingPanelInstantly()
    {
        CloseSettingsPanel();
        if (settingsMenu != null) settingsMenu.Play("Closed", 0, 1f);
    }

    #endregion

    #region Setting Panel Actions

    /// <summary>The sandbox's settings open on the entity's role.</summary>
    public void ChangeRole()
    {
        Sandbox.GetSandboxSettingHandler().OpenRolePanel(entity);
        CloseSettingsPanel(false);
    }

    public void ChangeCosmetics()
    {
        Sandbox.GetSandboxSettingHandler().OpenCosmeticsPanel(entity);
        CloseSettingsPanel(false);
    }

    /// <summary>A living entity is killed, a ghost (the match hears its death); a dead one lives again.</summary>
    public void SwitchEntityLifeState()
    {
        if (entity == null) return;
        if (entity.IsDead)
        {
            entity.IsDead = false;
            entity.IsGhost = false;
        }
        else
        {
            entity.IsDead = true;
            entity.IsGhost = true;
            Managers.GameManagers.GameManager.Instance?.OnPlayerDeathEvent(false, null, entity);
        }
        lifeStateIcon.sprite = entity.IsDead ? reviveSprite : killSprite;
    }

    /// <summary>The entity is steered by the sandbox's crosshair.</summary>
    public void StartMovementControl()
    {
        Sandbox.GetGameModeUISandbox().EnableControlEntityCrosshair();
        CloseSettingsPanel(false);
    }

    /// <summary>The local player takes the entity's body.</summary>
    public void SwapToEntity()
    {
        if (entity == null || !Sandbox.CanSwapToEntity(entity)) return;
        LocalPlayer.Possess(entity.Movement);
        entity.Movement.OnPossess();
        CloseSettingsPanel();
    }

    /// <summary>Another entity than the local player's leaves the sandbox.</summary>
    public void RemoveEntity()
    {
        if (entity == null || entity == PlayerManager.LocalEntity) return;
        Destroy(entity.gameObject);
        CloseSettingsPanel();
    }

    /// <summary>Every other entity comes to the local player's place.</summary>
    public void TeleportAllEntitiesToMe()
    {
        PlayableEntity local = PlayerManager.LocalEntity;
        foreach (PlayableEntity other in Managers.Sandbox.AllPlayableEntities)
            if (other != null && other != local)
                other.transform.position = local.transform.position;
        CloseSettingsPanel();
    }

    #endregion

    #region GamePad Controller

    /// <summary>The gamepad moves between the menu's buttons.</summary>
    private void SetGamepadNavigation()
    {
        if (gamepadNavHelper == null) return;
        gamepadNavHelper.buttons.Clear();
        gamepadNavHelper.buttons.AddRange(allButtons);
    }

    /// <summary>
    /// Turns the sandbox HUD off or on while this menu uses the gamepad.
    /// </summary>
    private void ToggleSandboxHUD(bool _disabled)
    {
        GameModeUI_Sandbox ui = Sandbox != null ? Sandbox.GetGameModeUISandbox() : null;
        if (ui != null) ui.ToggleHUDVisibility(!_disabled);
    }

    #endregion
}
