/*
 * Drives one role square in the role settings. GenerateRole stores the role and fills the icon,
 * title and difficulty stars. It also subscribes to the square's maybe-toggle and draft-ban
 * handlers, whose state changes switch the borders and opacity. A maybe-toggle change also turns
 * the setting on. GenerateExcludedRoles rebuilds child squares for the roles that the chosen game
 * mode leaves out.
 */
using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velnodex.Translation;

namespace Handlers.SettingsHandler;

public partial class RoleSquareSettingsHandler : AdvancedRoleOrPresetSettingObjetHandler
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

    private MaybeToggleSettingValueHandler maybeToggle;

    private DraftBanRoleHandler draftBanHandler;

    private Color starActiveColor;

    private Color starUnactiveColor;

    public Objects.PlayerRoles.GGDRole ggdRole;

    /// <summary>
    /// The first access searches the children, inactive ones included, and caches the result; while
    /// nothing is found, each access searches again.
    /// </summary>
    public MaybeToggleSettingValueHandler MaybeToggle
    {
        get
        {
            return maybeToggle ??= GetComponentInChildren<MaybeToggleSettingValueHandler>(true);
        }
    }

    public DraftBanRoleHandler DraftBanHandler
    {
        get
        {
            return draftBanHandler ??= GetComponentInChildren<DraftBanRoleHandler>(true);
        }
    }

    /// <summary>
    /// Unsubscribes from both handlers so their events cannot call into a destroyed square.
    /// </summary>
    private void OnDestroy()
    {
        if (MaybeToggle != null)
            MaybeToggle.OnStateChanged -= OnStateChanged;
        if (DraftBanHandler != null)
            DraftBanHandler.OnStateChanged -= OnStateChanged;
    }

    public void GenerateRole(RoleType roleType, Objects.PlayerRoles.GGDRole roleObject, Sprite overrideSprite, string overrideTranslateNameKey)
    {
        role = roleType;
        // The role is kept twice: role feeds GetRoleName, and the inherited RoleType is what
        // GenerateExcludedRoles compares against to skip this square's own role.
        RoleType = roleType;
        ggdRole = roleObject;
        if (icon != null)
            icon.sprite = overrideSprite != null ? overrideSprite : roleObject != null ? roleObject.GetFrameIcon(roleType) : icon.sprite;
        if (titleText != null)
            titleText.text = !string.IsNullOrEmpty(overrideTranslateNameKey) ? overrideTranslateNameKey.Loc() : GetRoleName();
        // The role's difficulty in stars.
        int difficulty = roleObject != null ? roleObject.Difficulty : 0;
        // With difficulty 2 and five star images, stars 0 and 1 take starActiveColor and stars 2
        // to 4 take starUnactiveColor; a null roleObject gives difficulty 0, so every star is
        // inactive.
        for (int star = 0; starSprites != null && star < starSprites.Length; star++)
            starSprites[star].color = star < difficulty ? starActiveColor : starUnactiveColor;
        if (MaybeToggle != null)
        {
            // Removing before adding keeps a single subscription when GenerateRole runs again on
            // the same square.
            MaybeToggle.OnStateChanged -= OnStateChanged;
            MaybeToggle.OnStateChanged += OnStateChanged;
        }
        if (DraftBanHandler != null)
        {
            DraftBanHandler.OnStateChanged -= OnStateChanged;
            DraftBanHandler.OnStateChanged += OnStateChanged;
        }
    }

    public void GenerateExcludedRoles(EGameMode gameMode)
    {
        if (!isRoleSettings || excludedRolesParent == null || excludedRolePrefab == null)
            return;
        // Clears the previous excluded-role squares first; Destroy only takes effect at the end of
        // the frame.
        foreach (Transform child in excludedRolesParent)
            Destroy(child.gameObject);
        // The roles the mode's settings leave out (their "<role> minPlayers" setting is excluded), beside this one.
        if (!NewSettingsPanelHandler.HasInstance || NewSettingsPanelHandler.Instance.allGameModeHandlers == null ||
            !NewSettingsPanelHandler.Instance.allGameModeHandlers.TryGetValue(gameMode, out GameModeHandler mode))
            return;
        foreach (string excluded in mode.ExcludedSettings)
            if (excluded.EndsWith(" minPlayers") && System.Enum.TryParse(excluded.Split(' ')[0], out RoleType excludedRole) && excludedRole != RoleType)
                Instantiate(excludedRolePrefab, excludedRolesParent).GenerateRole(excludedRole, ggdRole, null, null);
    }

    private void OnStateChanged(MaybeToggleSettingValueHandler.MaybeState state)
    {
        // Every state except No shows the square as selected.
        SetSelected(state != MaybeToggleSettingValueHandler.MaybeState.No);
        // A role set by hand is a setting on: its state (its role points, none when off) is sent.
        EnableSetting();
    }

    private void OnStateChanged(bool state)
    {
        SetSelected(state);
    }

    /// <summary>The square's borders and opacity show whether the role is in.</summary>
    private void SetSelected(bool selected)
    {
        if (selectedBorder != null)
            selectedBorder.gameObject.SetActive(selected);
        if (nonSelectedBorder != null)
            nonSelectedBorder.gameObject.SetActive(!selected);
        if (canvasGroup != null)
            canvasGroup.alpha = selected ? 1f : 0.5f;
    }

    public void SetTitleVisibility(bool visible)
    {
        if (titleText != null)
            titleText.gameObject.SetActive(visible);
    }

    public string GetRoleName()
    {
        return role.ToString().Loc();
    }
}
