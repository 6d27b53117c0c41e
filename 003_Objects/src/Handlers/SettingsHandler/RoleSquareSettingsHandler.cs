using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

/// <summary>
/// Tile for a role on the settings screen, holding the role's selection state and, on role
/// settings, the list of roles excluded per game mode.
/// </summary>
public partial class RoleSquareSettingsHandler : SettingObjectHandler
{
    [Header("Role UI")]
    public RoleType role;

    public Image[] starSprites;

    public TextMeshProUGUI titleText;

    public Image icon;

    public Image frameIcon1;

    public Image frameIcon2;

    public Button i;

    [Header("Borders")]
    public CanvasGroup canvasGroup;

    public Image nonSelectedBorder;

    public Image selectedBorder;

    public Image highlight;

    [Header("Excluded Roles")]
    public bool isRoleSettings;

    public Transform excludedRolesParent;

    public ExcludedRoleUI excludedRolePrefab;

    /// <summary>
    /// Reached through the MaybeToggle and DraftBanHandler properties; each change of state arrives
    /// at an OnStateChanged overload.
    /// </summary>
    private MaybeToggleSettingValueHandler maybeToggle;

    private DraftBanRoleHandler draftBanHandler;

    private Color starActiveColor;

    private Color starUnactiveColor;

    public Objects.PlayerRoles.GGDRole ggdRole;

    public MaybeToggleSettingValueHandler MaybeToggle
    {
        get
        {
            return null;
        }
    }

    public DraftBanRoleHandler DraftBanHandler
    {
        get
        {
            return null;
        }
    }

    private void OnDestroy() { }

    /// <summary>
    /// overrideSprite and overrideTranslateNameKey stand in for the role's own icon and name.
    /// </summary>
    public void GenerateRole(RoleType roleType, Objects.PlayerRoles.GGDRole roleObject, Sprite overrideSprite, string overrideTranslateNameKey) { }

    /// <summary>
    /// Rebuilds the excluded-role entries under excludedRolesParent from excludedRolePrefab for the
    /// given mode.
    /// </summary>
    public void GenerateExcludedRoles(EGameMode gameMode) { }

    /// <summary>
    /// Two overloads, one for a three-way maybe state and one for a plain on/off state.
    /// </summary>
    private void OnStateChanged(MaybeToggleSettingValueHandler.MaybeState state) { }

    private void OnStateChanged(bool state) { }

    public void SetTitleVisibility(bool visible) { }

    public string GetRoleName()
    {
        return null;
    }
}
