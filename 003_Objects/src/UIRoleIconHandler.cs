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
        return null;
    }

    public Transform GetRoleFrameTransform()
    {
        return null;
    }

    public Image GetRoleFrame()
    {
        return null;
    }

    public void SetRoleIcon(RoleType role)
    {
    }

    public Color GetBGSpriteMaterialColor()
    {
        return new Color();
    }

    public void UpdateRole(GGDRole _role)
    {
    }

    public void HideRole()
    {
    }

    /// <summary>
    /// _gaugePercent is the target level; _instant chooses between an immediate change and a
    /// gradual one.
    /// </summary>
    public void UpdateGaugeLevel(float _gaugePercent, bool _instant = false)
    {
    }

    public void SetDebuffImage(Sprite _sprite)
    {
    }

    public void EnableDebuffImage(bool _isActive)
    {
    }
    
    /// <summary>
    /// Runs on Unity's fixed timestep, not once per frame.
    /// </summary>
    public void FixedUpdate()
    {
    }
}
