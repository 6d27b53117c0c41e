using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

/// <summary>
/// Row entry for one role, showing its icon, name, difficulty stars and selection mark, filled in
/// through Init from a RoleHorizontalData.
/// </summary>
public class RoleHorizontalHandler : MonoBehaviour
{
    [Header("Role Info")]
    public RoleType role;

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

        public RoleHorizontalData(RoleType roleType) { }

        public RoleHorizontalData(RoleType roleType, Color overrideColor) { }
    }

    public void Init(RoleHorizontalData roleData) { }

    /// <summary>
    /// Toggles the selected mark without rebuilding the row.
    /// </summary>
    public void SetSelected(bool isSelected) { }

    private void OnDestroy() { }
}
