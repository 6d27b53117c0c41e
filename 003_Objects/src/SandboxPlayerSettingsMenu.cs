using Handlers.GameHandlers.PlayerHandlers;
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

    private void Start()
    {
        
    }

    private void OnDestroy()
    {
        
    }

    private void OnDisable()
    {
        
    }

    private void Update()
    {
        
    }

    private void FixedUpdate()
    {
        
    }

    #endregion

    #region Open/Close Panel

    public void OpenLocalPlayerMenu()
    {
        
    }

    /// <summary>
    /// Opens the panel for a test player rather than the local one.
    /// </summary>
    public void OpenDummyPlayerMenu(PlayableEntity _entity)
    {
        
    }

    /// <summary>
    /// True when the panel is showing settings for the given entity.
    /// </summary>
    public bool IsSettingsPanelOpenForEntity(PlayableEntity _entity)
    {
        return default;
    }

    private void OpenSettingsPanel()
    {
        
    }

    public void UnSelectEntity()
    {
        
    }

    /// <summary>
    /// Pass false to close the panel while keeping the entity selected.
    /// </summary>
    public void CloseSettingsPanel(bool unSelectEntity = true)
    {
        
    }

    /// <summary>
    /// Closes without waiting on the menu animation.
    /// </summary>
    public void CloseSettingPanelInstantly()
    {
        
    }

    #endregion

    #region Setting Panel Actions

    public void ChangeRole()
    {
        
    }

    public void ChangeCosmetics()
    {
        
    }

    public void SwitchEntityLifeState()
    {
        
    }

    public void StartMovementControl()
    {
        
    }

    public void SwapToEntity()
    {
        
    }

    public void RemoveEntity()
    {
        
    }

    public void TeleportAllEntitiesToMe()
    {
        
    }

    #endregion

    #region GamePad Controller

    private void SetGamepadNavigation()
    {
        
    }

    /// <summary>
    /// Turns the sandbox HUD off or on while this menu uses the gamepad.
    /// </summary>
    private void ToggleSandboxHUD(bool _disabled)
    {

    }

    #endregion
}
