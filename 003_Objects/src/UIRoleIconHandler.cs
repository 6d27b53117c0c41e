using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class UIRoleIconHandler : MonoBehaviour
{
    [Separator("Refs", true)]
    [SerializeField] private Image roleImage;
    [SerializeField] private Image roleFrame;
    [SerializeField] private TextMeshProUGUI roleText;
    [SerializeField] private Sprite hiddenSprite;
    [SerializeField] private Image gaugeImage;
    [SerializeField] private Image debuffStatusImage;
    [SerializeField] private Button roleButton;

    /// <summary>
    /// LastGaugeLevel and TargetGaugeLevel hold the gauge's current and target levels for stepping
    /// toward the target.
    /// </summary>
    private float LastGaugeLevel;
    private float TargetGaugeLevel;
    private Color defaultColor;

    private RoleType Role;

    public GGDRole InstancedRole;

    /// <summary>
    /// Returns a GGDRole built for the given RoleType.
    /// </summary>
    public GGDRole InitRole(RoleType role)
    {
        // The registered role of that type (none for a type no role class registers).
        InstancedRole = (int)role >= 0 && (int)role < GGDRoles.roles.Count ? GGDRoles.roles[(int)role] : null;
        return InstancedRole;
    }

    public Transform GetRoleFrameTransform()
    {
        return roleFrame.transform;
    }

    public Image GetRoleFrame()
    {
        return roleFrame;
    }

    /// <summary>Shows the role: its icon (the role icon lookup's, else the role's own), its name, and its colour on the frame.</summary>
    public void SetRoleIcon(RoleType role)
    {
        Role = role;
        GGDRole shown = InitRole(role);
        if (defaultColor == default)
            defaultColor = roleFrame.color;
        Sprite icon = Managers.MainManager.HasInstance ? Managers.MainManager.Instance.GetRoleIconSprite(role) : null;
        roleImage.sprite = icon != null ? icon : shown != null ? shown.icon : null;
        roleImage.enabled = true;
        roleText.text = shown != null ? shown.Name : role.ToString();
        roleFrame.color = shown != null ? shown.Color : defaultColor;
    }

    public Color GetBGSpriteMaterialColor()
    {
        return roleFrame.material.color;
    }

    /// <summary>The player's role changed: the icon shows the new one.</summary>
    public void UpdateRole(GGDRole _role)
    {
        SetRoleIcon(_role.RoleType);
        InstancedRole = _role;
    }

    /// <summary>No role shows: the hidden picture, no name, the frame's own colour and no gauge.</summary>
    public void HideRole()
    {
        Role = RoleType.None;
        InstancedRole = null;
        roleImage.sprite = hiddenSprite;
        roleText.text = string.Empty;
        if (defaultColor != default)
            roleFrame.color = defaultColor;
        UpdateGaugeLevel(0f, true);
    }

    /// <summary>
    /// _gaugePercent is the target level; _instant chooses between an immediate change and a
    /// gradual one.
    /// </summary>
    public void UpdateGaugeLevel(float _gaugePercent, bool _instant = false)
    {
        TargetGaugeLevel = Mathf.Clamp01(_gaugePercent);
        if (!_instant)
            return;
        LastGaugeLevel = TargetGaugeLevel;
        gaugeImage.fillAmount = LastGaugeLevel;
    }

    public void SetDebuffImage(Sprite _sprite)
    {
        debuffStatusImage.sprite = _sprite;
    }

    public void EnableDebuffImage(bool _isActive)
    {
        debuffStatusImage.gameObject.SetActive(_isActive);
    }
    
    /// <summary>
    /// Runs on Unity's fixed timestep, not once per frame.
    /// </summary>
    public void FixedUpdate()
    {
        // The gauge fills (or empties) towards its target over a second at most.
        if (gaugeImage == null || LastGaugeLevel == TargetGaugeLevel)
            return;
        LastGaugeLevel = Mathf.MoveTowards(LastGaugeLevel, TargetGaugeLevel, Time.fixedDeltaTime);
        gaugeImage.fillAmount = LastGaugeLevel;
    }
}
