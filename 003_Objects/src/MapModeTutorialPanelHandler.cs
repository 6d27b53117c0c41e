/*
 * Drives a slide tutorial per game mode. Awake groups the serialized panels by mode;
 * GameModeSelected must run before any move, since it sets the mode, the role index map and the
 * role icon buttons, then fires OnClose and shows slide 0. MoveForward wraps and swaps arrow
 * sprites, MoveBackward only decrements, and ClickedRole jumps to a role's first slide; each ends
 * in UpdateToNewPanel. That method takes text from the mode's objectives while the index is inside
 * them, falls back to the last panel, and respawns ability icons for the current panel's role.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Objects.PlayerRoles;

/// <summary>
/// One slide; InstancedRole is filled from GGDRoles by GameModeSelected when IsNullAndInvalid
/// reports it missing.
/// </summary>
[Serializable]
public class MapModeTutorialPanel
{
	public EGameMode GameMode;
	public Sprite BackgroundImage;
	public string HeaderTranslationKey;
	public string HeaderText;
	public string BodyTranslationKey;
	public string BodyText;
	public Sprite AbilityImage1;
	public Sprite AbilityImage2;
	public RoleType Role;
	public GGDRole InstancedRole;
}

public class MapModeTutorialPanelHandler : MonoBehaviour
{
	[Header("UI References")]
    [SerializeField] private Animator panelAnimator;
    public TextMeshProUGUI HeaderText;
	public TextMeshProUGUI BodyText;
	public Transform TopRoleContainer;
	public UIRoleIconHandler RoleIconPrefab;
	public TextMeshProUGUI TopRoleText;
	public Sprite RightButtonImage;
	public Sprite RestartButtonImage;
	public Image BackgroundImage;
	public Image LeftButton;
	public Image RightButton;
	public Image AbilityImage;
	public Transform Icon1Anchor;
	public Transform Icon2Anchor;

	[Header("Other")]
	public CanvasGroup canvasGroup;

	[Header("Mode Tutorial Panel Setup")]
	public MapModeTutorialPanel[] MapModeTutorialPanels;
	public Action OnClose;

	[Header("Gamepad")] 
	[SerializeField] private GamepadNavHelper navHelper;
	private bool gamepadSet;
	
	/// <summary>
	/// Panels per mode, in serialized array order; built once in Awake.
	/// </summary>
	private Dictionary<EGameMode, List<MapModeTutorialPanel>> BuiltGameModeReferences;
	private EGameMode SelectedGameMode;
	/// <summary>
	/// Index into the selected mode's panel list; -1 just before the first MoveForward.
	/// </summary>
	private int CurrentSlideIndex;
	/// <summary>
	/// Role to the list index of its first panel.
	/// </summary>
	private Dictionary<RoleType, int> RoleTypes;
	private List<UIRoleIconHandler> RoleButtons;

	public void Awake()
	{
		RoleButtons = new List<UIRoleIconHandler>();

		BuiltGameModeReferences = new Dictionary<EGameMode, List<MapModeTutorialPanel>>();

		// A null array makes Awake throw; an empty one leaves no modes, so HasGameMode is false
		// for every mode.
		if (MapModeTutorialPanels == null) { throw new MissingReferenceException("MapModeTutorialPanel[]."); }
		foreach (MapModeTutorialPanel panel in MapModeTutorialPanels)
		{
			if (!BuiltGameModeReferences.ContainsKey(panel.GameMode))
			{
				BuiltGameModeReferences.Add(panel.GameMode, new List<MapModeTutorialPanel>());
			}
			BuiltGameModeReferences[panel.GameMode].Add(panel);
		}
	}

	/// <summary>
	/// Call before GameModeSelected, which indexes the dictionary directly and throws for a mode
	/// with no panels.
	/// </summary>
	public bool HasGameMode(EGameMode gamemode) => BuiltGameModeReferences.ContainsKey(gamemode);

	public void GameModeSelected(EGameMode gamemode)
	{
		SelectedGameMode = gamemode;
		CurrentSlideIndex = -1;

		RoleTypes = new Dictionary<RoleType, int>();

		int i = 0;
		foreach (MapModeTutorialPanel panel in BuiltGameModeReferences[gamemode])
		{
			if (panel.InstancedRole.IsNullAndInvalid() == true)
				panel.InstancedRole = GGDRoles.roles[(int)panel.Role];

			// i counts every panel, so a repeated role keeps its first position: roles A, B, A
			// give A→0 and B→1.
			if (!RoleTypes.ContainsKey(panel.Role)) RoleTypes.Add(panel.Role, i);
			i++;
		}

		// Icons from the previous mode are destroyed before one icon per panel is created.
		for (int j = 0; j < RoleButtons.Count; j++)
		{
			Destroy(RoleButtons[j].gameObject);
		}

		RoleButtons.Clear();
		RoleButtons = new List<UIRoleIconHandler>();

		foreach (MapModeTutorialPanel panel in BuiltGameModeReferences[gamemode])
		{
			UIRoleIconHandler roleIcon = Instantiate(RoleIconPrefab, TopRoleContainer.transform);

			roleIcon.RoleType = panel.Role;
			roleIcon.Icon.sprite = GGDRoles.roles[(int)panel.Role].icon;
			roleIcon.Icon.SetNativeSize();

			RoleButtons.Add(roleIcon);

			// The lambda captures this iteration's panel, so each button jumps to its own role.
			roleIcon.GetComponent<Button>().onClick.AddListener(() => ClickedRole(panel.Role));
			roleIcon.gameObject.SetActive(true);
		}

		// OnClose fires before the first slide is shown.
		ClosePanel();
		// Index is -1 here, so the increment lands on slide 0.
		MoveForward();
	}

	public void ClosePanel()
	{
		OnClose?.Invoke();
	}

	public void MoveForward()
	{
		CurrentSlideIndex++;
		// Wraps past the last slide: with 3 panels, 2 goes to 3 and then to 0.
		if (CurrentSlideIndex >= BuiltGameModeReferences[SelectedGameMode].Count) CurrentSlideIndex = 0;

		LeftButton.sprite = CurrentSlideIndex > 0 ? RightButtonImage : RestartButtonImage;

		// The last slide shows the restart sprite on the right, since the next forward wraps to 0.
		RightButton.sprite = CurrentSlideIndex == BuiltGameModeReferences[SelectedGameMode].Count - 1 ? RestartButtonImage : RightButtonImage;

		UpdateToNewPanel();
	}

	public void MoveBackward()
	{
		// Unlike MoveForward, no wrap and no sprite update happen here.
		CurrentSlideIndex--;

		UpdateToNewPanel();
	}

	private void ClickedRole(RoleType roleType)
	{
		// Throws if the role is not in the current mode; the index is set one below the target so
		// MoveForward's increment lands on it and refreshes the sprites.
		int newIndex = RoleTypes[roleType];
		if (newIndex == CurrentSlideIndex) return;

		CurrentSlideIndex = newIndex - 1;
		MoveForward();
	}

	public void UpdateToNewPanel()
	{
		// CanClose is true on every slide but 0, and only when LeftButton is set.
		if (panelAnimator != null && CurrentSlideIndex != 0 && LeftButton != null) panelAnimator.SetBool("CanClose", true);
		else if (panelAnimator != null) panelAnimator.SetBool("CanClose", false);

		List<MapModeTutorialPanel> panels = BuiltGameModeReferences[SelectedGameMode];
		// Example: 3 objectives and 4 panels give slides 0–2 the objective title and description
		// with their own backgrounds, and slide 3 the last panel's header, body and background.
		List<ObjectiveSpec> objectives = DMG.Sets.Modes[SelectedGameMode].objectives;

		if (BackgroundImage != null)
			BackgroundImage.sprite = objectives.Count <= CurrentSlideIndex
				? panels[panels.Count - 1].BackgroundImage
				: panels[CurrentSlideIndex].BackgroundImage;

		if (HeaderText != null)
			HeaderText.SetLocalizedText(
				value: objectives.Count > CurrentSlideIndex 
				? objectives[CurrentSlideIndex].title 
				: panels[panels.Count - 1].HeaderText,
				items: null);

		if (BodyText != null)
			BodyText.SetLocalizedText(value: objectives.Count > CurrentSlideIndex 
				? objectives[CurrentSlideIndex].description 
				: panels[panels.Count - 1].BodyText,
				items: null);

		// Only the slide exactly at the objective count hides the role icons and shows the role
		// text.
		if (objectives.Count == CurrentSlideIndex)
		{
			if (TopRoleContainer != null) TopRoleContainer.gameObject.SetActive(false);
			if (TopRoleText != null) TopRoleText.gameObject.SetActive(true);
		}
		else
		{
			if (TopRoleContainer != null) TopRoleContainer.gameObject.SetActive(true);
			if (TopRoleText != null) TopRoleText.gameObject.SetActive(false);
		}
		
		// Old ability icons are cleared first; Destroy takes effect at frame end, so old and new
		// children coexist until then.
		if (Icon1Anchor != null)
			foreach (Transform anchor in Icon1Anchor.transform)
				Destroy(anchor.gameObject);

		if (Icon2Anchor != null)
			foreach (Transform anchor in Icon2Anchor.transform)
				Destroy(anchor.gameObject);

		if (panels[CurrentSlideIndex].InstancedRole.defaultAbilities != null)
		{
			if (panels[CurrentSlideIndex].InstancedRole.defaultAbilities.Length > 0 && Icon1Anchor != null)
				foreach (AbilityDef def in panels[CurrentSlideIndex].InstancedRole.defaultAbilities)
				{
					GameObject inst = Instantiate(def.prefab.gameObject, Icon1Anchor.transform);

					inst.transform.position = Vector3.zero;
					// localPosition is set last, so the icon sits on its anchor.
					inst.transform.localPosition = Vector3.zero;

					inst.SetupAbilityTooltips(isInstance: true);
				}

			// Filler abilities go under the second anchor, regular ones under the first.
			if (panels[CurrentSlideIndex].InstancedRole.defaultFillerAbilities.Length > 0 && Icon2Anchor != null)
				foreach (AbilityDef def in panels[CurrentSlideIndex].InstancedRole.defaultFillerAbilities)
				{
					GameObject inst = Instantiate(def.prefab.gameObject, Icon2Anchor.transform);

					inst.transform.position = Vector3.zero;
					inst.transform.localPosition = Vector3.zero;

					inst.SetupAbilityTooltips(isInstance: true);
				}
		}
	}
	
	private void SetGamepadNavigation(bool enable)
	{
		// Equal values return early; otherwise only the flag is recorded.
		if (gamepadSet == enable) return;
		gamepadSet = enable;
	}
	/// <summary>
	/// Restores the remembered selection in the EventSystem; with none, gamepad navigation is
	/// marked off.
	/// </summary>
	private void FixNavigation()
	{
		if (DMG.Sets.LastSelecetedGameObject != null)
		{
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(DMG.Sets.LastSelecetedGameObject);
		}
		else SetGamepadNavigation(false);
	}
	
	private void SetGamepadNavigationActive(bool enable)
	{
		if (navHelper != null) navHelper.active = enable; // Disable navigation while panel not active
		// Turning off also clears the recorded gamepad flag.
		if (!enable) SetGamepadNavigation(false);
	}
}
