/*
 * Fills one horizontal row of the role list. Init takes a RoleHorizontalData, stores its role, and
 * writes the role's localized name and icon. The name gets the faction in brackets when
 * showTeamForRole is set. Init then clears the selection mark, which SetSelected later toggles.
 * Any unassigned UI reference is skipped.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Velnodex.Translation;

namespace Handlers.SettingsHandler;

public class RoleHorizontalHandler : MonoBehaviour
{
    [Header("Role Info")]
    public RoleType role;

    /// <summary>
    /// Init sets this to the localized enum name alone, without the faction suffix that roleName
    /// may show.
    /// </summary>
    public string baseRoleName;

    [Header("Role UI")]
    public TextMeshProUGUI roleName;

    [SerializeField] private Image icon;

    [SerializeField] private Image[] difficultyStars;

    [Header("Optional")]
    public Button infoButton;

    [SerializeField] private Image selectedIcon;

    [SerializeField] private bool showTeamForRole;

    [Header("Gamepad")]
    public Image highlight;

    [System.Serializable]
    public class RoleHorizontalData
    {
        public RoleType roleType;

        public Color overrideColor;

        public RoleHorizontalData(RoleType roleType) : this(roleType, Color.clear) { }

        /// <summary>A clear overrideColor keeps the role's own colour.</summary>
        public RoleHorizontalData(RoleType roleType, Color overrideColor)
        {
            this.roleType = roleType;
            this.overrideColor = overrideColor;
        }
    }

    public void Init(RoleHorizontalData roleData)
    {
        role = roleData.roleType;
        baseRoleName = role.ToString().Loc();
        if (roleName != null)
        {
            roleName.text = showTeamForRole ? $"{baseRoleName} ({role.GetFaction()})" : baseRoleName;
            // Only an exact Color.clear counts as no override, so any other colour, even a fully
            // transparent one, replaces the name's colour.
            if (roleData.overrideColor != Color.clear)
                roleName.color = roleData.overrideColor;
        }
        if (icon != null)
            icon.sprite = role.GetIconSprite();
        // Each Init starts the row unselected, so a reused row drops its earlier selection.
        SetSelected(false);
    }

    public void SetSelected(bool isSelected)
    {
        if (selectedIcon != null)
            selectedIcon.gameObject.SetActive(isSelected);
    }

    private void OnDestroy()
    {
        if (infoButton != null)
            infoButton.onClick.RemoveAllListeners();
    }
}
