using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

/// <summary>
/// The role's square on the room's settings panel: the role's settings it holds (players needed,
/// role points), its label, star and info button, and whether it is an empty square.
/// </summary>
public partial class RoleSquareSettingsHandler
{
    /// <summary>An empty square stands for no role (the random one).</summary>
    public bool emptyRoleGO;
    /// <summary>The role is kept out because it would support more players than the room has.</summary>
    public bool punishedForSupportingMorePlayers;
    public Toggle starToggle;
    public GameObject infoButton;
    public TMP_Text RoleSettingsTextShower;
    [SerializeField] private GameObject toggler;
    [SerializeField] private GameObject togglerHoverIndicator;

    private RoleSetting roleSetting = new RoleSetting();

    /// <summary>The name the square shows.</summary>
    public string OptionLabel => RoleSettingsTextShower != null ? RoleSettingsTextShower.text : RoleType.ToString();

    public GameObject TogglerGameObject() => toggler != null ? toggler : gameObject;

    public bool TogglerHasHoverIndicator() => togglerHoverIndicator != null && togglerHoverIndicator.activeInHierarchy;

    /// <summary>One of the role's settings by name: minPlayers, maxPlayers, minRP, else its value (numOfRolePointsNeeded: the role points it takes, its state).</summary>
    public T GetValue<T>(string name)
    {
        float setting = name switch
        {
            "minPlayers" => roleSetting.MinPlayersCap,
            "maxPlayers" => roleSetting.MaxPlayersCap,
            "minRP" => roleSetting.MinRP,
            _ => value
        };
        return (T)System.Convert.ChangeType(setting, typeof(T));
    }

    /// <summary>Takes the role's settings; its value is the role points it takes.</summary>
    public void SetValue(RoleSetting setting)
    {
        if (setting == null)
            return;
        roleSetting = setting.Copy();
        roleSetting.Type = RoleType;
        value = setting.NumOfRolePointsNeeded;
    }

    /// <summary>
    /// A role set by hand stands alone: it no longer follows the recommendation; with refresh,
    /// its square shows its name again.
    /// </summary>
    public void CheckStandaloneManual(bool manual, bool refresh = false)
    {
        lockToRecommended = !manual;
        if (refresh)
            SetLabel(OptionLabel);
    }
}
