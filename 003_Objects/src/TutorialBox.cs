using System;
using System.Collections.Generic;
using Handlers.SettingsHandler;
using UnityEngine;
using UnityEngine.UI;

public partial class TutorialBox : MonoBehaviour
{
	// Fields
	[Header("Box Header")]
	public string header; // 0x20
	public string HeaderTranslationKey; // 0x28
	[Header("Row Prefab")]
	public RoleHorizontalHandler rowPrefab; // 0x30
	[Header("UI")]
	public ScrollRect scrollRect; // 0x38
	public List<TutorialItem> items; // 0x40
	[Header("Included Roles")]
	public TutorialBoxRole[] roles; // 0x48
	public MapsData mapsData; // 0x50
	private EMap[] excludedMaps; // 0x58
	private TutorialHandler handler; // 0x60
	private int itemIndex; // 0x68
	/// <summary>
	/// Unity does not save this private field, so each new instance starts at 0, which is Faction.
	/// </summary>
	private TutorialBox.TutorialRoleSortType sortType; // 0x6C
	private string filterText; // 0x70
	/// <summary>
	/// These private lists are not saved by Unity, so they stay null until code creates them.
	/// </summary>
	private List<int> selectedRoles; // 0x78
	private List<int> selectedDifficulties; // 0x80
	private List<int> selectedMaps; // 0x88

	[Serializable]
	public enum TutorialRoleSortType
	{
		/// <summary>
		/// These values are saved to scenes and assets as numbers, so renumbering or reordering
		/// them would change what existing saved choices mean.
		/// </summary>
		Faction = 0,
		Name = 1,
		Difficulty = 2,
	}
}

// Helper type used by TutorialBox
[Serializable]
public partial class TutorialItem
{
	[Header("Role Info")]
	public string title; // 0x10
	public string description; // 0x18
	public Sprite image; // 0x20
	public int difficulty; // 0x28
	public TutorialItem.TutorialRoleFaction faction; // 0x2C
	[Header("Row Element")]
	public RoleHorizontalHandler roleHandler; // 0x30
	public int rowIndex; // 0x38
	public List<int> availableMaps; // 0x40
	public TutorialBoxRole tutorialBoxRole; // 0x48

	[Serializable]
	public enum TutorialRoleFaction
	{
		/// <summary>
		/// Saved as numbers like the sort type, so keep existing values unchanged when adding
		/// factions.
		/// </summary>
		Goose = 0,
		Duck = 1,
		Neutral = 2,
	}
}
