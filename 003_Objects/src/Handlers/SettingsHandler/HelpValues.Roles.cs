using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.SettingsHandler;

/// <summary>
/// A mode's roles on the help panel: the mode, its roles' values and where their squares go; and
/// which mode a role belongs to.
/// </summary>
public partial class HelpValueGamemodeHandler
{
	public EGameMode mode;
	public List<HelpValueHandler> roles = new List<HelpValueHandler>();
	public Transform roleParent;

	/// <summary>The mode whose help lists the role: the first mode handler in the scene that does, else Classic.</summary>
	public EGameMode GetClassicGamemode(RoleType type) =>
		FindObjectsOfType<HelpValueGamemodeHandler>().FirstOrDefault(h => h.roles.Exists(r => r != null && r.type == type))?.mode ?? EGameMode.Classic;

	/// <summary>Takes the role values under the mode's squares.</summary>
	public void Initialize()
	{
		if (roleParent != null)
			roles = roleParent.GetComponentsInChildren<HelpValueHandler>(true).ToList();
	}

	/// <summary>The roles show the mode's values.</summary>
	public void UpdateRoles()
	{
		foreach (var role in roles)
			role.UpdateGameModeValues(mode);
	}

	/// <summary>Every role's numbers start over.</summary>
	public void ResetAll()
	{
		foreach (var role in roles)
		{
			role.maxNumber = 0;
			role.chance = 0;
			role.UpdateRoleNumberText();
		}
	}
}

/// <summary>
/// A role's values on the help panel: the role, the modes it shows in, its key, its chance to be
/// in the game and the most of it there can be.
/// </summary>
public partial class HelpValueHandler
{
	public RoleType type;
	public int maxNumber;
	public float chance;
	[SerializeField] private TMP_Text roleNumberText;

	private readonly List<EGameMode> gameModeParents = new List<EGameMode>();
	private readonly List<string> keys = new List<string>();

	public HelpValueHandler()
	{
	}

	public HelpValueHandler(RoleType type)
	{
		this.type = type;
	}

	public RoleType roleType => type;

	/// <summary>The role's own values.</summary>
	public HelpValueHandler infoValue => this;

	public IReadOnlyList<EGameMode> GameModes => gameModeParents;

	/// <summary>The role shows in the mode (as its main mode when main is set).</summary>
	public void AddGameModeParent(EGameMode gameMode, bool show = true, bool main = false, bool replace = false)
	{
		if (replace)
			gameModeParents.Remove(gameMode);
		if (main)
			gameModeParents.Insert(0, gameMode);
		else if (!gameModeParents.Contains(gameMode))
			gameModeParents.Add(gameMode);
		if (!show)
			gameModeParents.Remove(gameMode);
	}

	/// <summary>The key the role's ability is on.</summary>
	public void AddKeyValue(string key) => keys.Add(key);

	public void UpdateGameModeValues(bool show) => gameObject.SetActive(show);

	/// <summary>The role shows in the mode when it is one of its modes (or has none).</summary>
	public void UpdateGameModeValues(EGameMode gameMode) => gameObject.SetActive(gameModeParents.Count == 0 || gameModeParents.Contains(gameMode));

	public EBasicFaction GetFaction() => HelpRoleFaction.GetRoleFaction(type);

	/// <summary>The role's chance to be in the game, and the most of it there can be.</summary>
	public void Initialize(float chance, int maxNumber = 1)
	{
		this.chance = chance;
		this.maxNumber = maxNumber;
		UpdateRoleNumberText();
	}

	public void UpdateRoleNumberText()
	{
		if (roleNumberText != null)
			roleNumberText.text = maxNumber > 0 ? $"x{maxNumber}" : string.Empty;
	}
}

/// <summary>The role values a square of the help panel shows.</summary>
public class HelpInfoValue : MonoBehaviour
{
	public HelpValueHandler infoValue;
}

/// <summary>The side a role plays for, as the help panel shows it.</summary>
public class HelpRoleFaction : MonoBehaviour
{
	public EBasicFaction Faction;

	/// <summary>The ducks are evil, the crew good, a role of no faction (random) Velnodex's, any other neutral.</summary>
	public static EBasicFaction GetRoleFaction(RoleType type) => type.GetFaction() switch
	{
		ERoleFaction.Ducks => EBasicFaction.Evil,
		ERoleFaction.Crew => EBasicFaction.Good,
		ERoleFaction.None => EBasicFaction.Velnodex,
		_ => EBasicFaction.Neutral
	};
}

/// <summary>A role's tab button on the help panel.</summary>
public class HelpPanelRoleButton : MonoBehaviour
{
	public RoleType roleType;
}

/// <summary>The role panel reached by navigation: the squares beside it, and closing it.</summary>
public class NavigationRoleUI : MonoBehaviour
{
	public List<GamepadNavigationGridElement> siblings = new List<GamepadNavigationGridElement>();

	public void ClosePanel() => gameObject.SetActive(false);
}

/// <summary>A role's chance setting (the goose's): its chance to be in the game.</summary>
public class RoleChanceHandler : MonoBehaviour
{
	public float chance;
}

/// <summary>The settings screen: its role panel, its goose chance, the panel shown and its help popup.</summary>
public partial class SettingsHandler : MonoBehaviour
{
	public static SettingsHandler Instance { get; private set; }

	/// <summary>The settings panel shown.</summary>
	public static ESettingsPanel shownPanel;

	public RoleChanceHandler gooseChance;
	public GameObject rolePanel;
	[SerializeField] private TMP_Text helpPopupText;

	private float helpPopupHideTime = -1f;

	private void Awake() => Instance = this;

	/// <summary>Shows the message in the help popup for the seconds given (for good with a negative time).</summary>
	public void ShowHelpPopup(string message, float duration)
	{
		if (helpPopupText == null)
			return;
		helpPopupText.text = message;
		helpPopupText.gameObject.SetActive(true);
		helpPopupHideTime = duration < 0 ? -1f : Time.time + duration;
	}

	private void Update()
	{
		if (helpPopupHideTime >= 0 && Time.time >= helpPopupHideTime && helpPopupText != null)
		{
			helpPopupText.gameObject.SetActive(false);
			helpPopupHideTime = -1f;
		}
	}
}
