/*
 * Keeps one role's draft ban flag and shows it as a button colour. Initialize links the owning
 * BannedDraftRolesHandler and routes both the role square's select delegate and the button's click
 * to ToggleBan. ToggleBan flips the flag with sendData true, so the new state goes to the owner's
 * SendSetting. Updates from elsewhere call SetValue with sendData false, which stores the flag and
 * redraws without sending anything back.
 */
using System;
using Handlers.SettingsHandler;
using UnityEngine;
using UnityEngine.UI;

public partial class DraftBanRoleHandler : MonoBehaviour
{
    [Header("Handlers")]
    public RoleSquareHandler roleSquareHandler;

    public RoleSquareSettingsHandler roleSquareSettingsHandler;

    [Header("UI")]
    [SerializeField] private GameObject noObj;
    [SerializeField] private Image buttonImage;
    [SerializeField] private Color disabledColor;
    [SerializeField] private Color enabledColor;

    public Button button;

    private bool isBanned;
    private bool initialized;

    private BannedDraftRolesHandler handler;

    public Action<bool> OnStateChanged;

    /// <summary>
    /// Must run before any click or local toggle, since SetValue with sendData true calls into the
    /// handler stored here.
    /// </summary>
    public void Initialize(BannedDraftRolesHandler bannedDraftRolesHandler)
    {
        // set ban boolean to dynamic update with the interface
        roleSquareSettingsHandler.SetSelectDelegate(ToggleBan);

        handler = bannedDraftRolesHandler;
        initialized = true;
        button.onClick.AddListener(ToggleBan);
    }

    public void SetValue(bool value, bool sendData)
    {
        // Off the master client, a ban cannot be switched on while the room-creation screen
        // exists. Unbans still go through.
        switch (value)
        {
            case true when !LocalPlayerNetworking.instance.isMasterClient &&
                           CreateRoomHandler.instance != null:
                return;
        }

        // Incoming updates that match the current flag are dropped. Local toggles always pass this
        // check so they reach SendSetting.
        switch (sendData)
        {
            case false when isBanned == value:
                return;
        }

        // Stored before SendSetting runs, so the owner's GetValue and ban count already see the
        // new state.
        isBanned = value;

        switch (sendData)
        {
            case true:
                handler.SendSetting(roleSquareSettingsHandler.ConvertSettingToRoleType(roleSquareSettingsHandler.settingsRef.settingType), value);
                break;
        }

        // set UI
        SetUI();
    }

    public void SetUI()
    {
        // enabledColor marks a banned role and disabledColor an unbanned one.
        switch (isBanned)
        {
            case true:
                buttonImage.color = enabledColor;
                break;
            default:
                buttonImage.color = disabledColor;
                break;
        }
    }

    public bool GetValue()
    {
        return isBanned;
    }

    /// <summary>
    /// Set interactable state. Dependent on menu type (Host settings or third party settings)
    /// </summary>
    public void SetInteractable(bool interactable)
    {
        // The back cover shows, and the text hides, exactly when the role cannot be changed.
        roleSquareSettingsHandler.settingsRef.back.SetActive(!interactable);
        roleSquareSettingsHandler.textRef.gameObject.SetActive(interactable);
        roleSquareSettingsHandler.DisableButton(!interactable);
        roleSquareHandler.DisableButton(!interactable);
        button.interactable = interactable;
    }

    private void ToggleBan()
    {
        SetValue(!isBanned, true);
    }
}
