using System.Collections.Generic;
using System.Linq;
using Objects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers
{
	/// <summary>
	/// The mode as the room's settings panel shows it: its settings, the settings it leaves out,
	/// its role categories, its navigation, its picture per map, its names and its information.
	/// </summary>
	public partial class GameModeHandler
	{
		/// <summary>One of the mode's role categories: the group of settings it opens, and its title.</summary>
		[System.Serializable]
		public class CategoryGroup
		{
			public EGameMode Type;
			public string Title;
		}

		/// <summary>The mode's information: its title and backdrop pictures and its description.</summary>
		[System.Serializable]
		public class ModeInfo
		{
			public Sprite title;
			public Sprite backdrop;
			public TMP_Text description;
		}

		public GameSettings GameSettings = new GameSettings();
		public GameSettings AdvancedGameSettings = new GameSettings();
		public string[] ExcludedSettings = new string[0];
		public List<CategoryGroup> RoleCategory = new List<CategoryGroup>();
		public GamepadNavHelper GamepadNavHelper;
		public ModeInfo data = new ModeInfo();
		public Sprite[] mapImages = new Sprite[0];
		public string Forced13ModeName;
		public string SupernovaModeName;
		/// <summary>Every setting of the mode is on.</summary>
		public bool allEnabled;
		/// <summary>The mode whose settings the screen shows.</summary>
		public EGameMode ScreenMode;
		[SerializeField] private TMP_Text hostMark;
		[SerializeField] private TMP_Text[] categoryNames = new TMP_Text[0];

		public EGameMode GameMode => mode;

		public Toggle Button => Toggle;

		public List<GameObject> defaultNavigations
		{
			get => GamepadNavHelper != null ? GamepadNavHelper.defaultNavigations : new List<GameObject>();
			set
			{
				if (GamepadNavHelper != null)
					GamepadNavHelper.defaultNavigations = value;
			}
		}

		/// <summary>Marks the mode's button as the host's choice, or not.</summary>
		public void MarkButtonAsHost() => SetHostMark(true);

		public void MarkButtonAsNotHost() => SetHostMark(false);

		private void SetHostMark(bool host)
		{
			if (hostMark != null)
				hostMark.gameObject.SetActive(host);
		}

		/// <summary>The category names show the titles of the mode's categories.</summary>
		public void MarkCategoryNames()
		{
			for (int i = 0; i < categoryNames.Length && i < RoleCategory.Count; i++)
				categoryNames[i].text = RoleCategory[i].Title;
		}

		/// <summary>The mode's settings take the values given (those it has).</summary>
		public void ApplySettings(Dictionary<string, float> settings)
		{
			foreach (var pair in settings)
				SetSetting(pair.Key, pair.Value);
		}

		/// <summary>Sets one of the mode's settings by name.</summary>
		public void SetSetting(string settingName, float value) => GameSettings.SetValue(settingName, value);

		/// <summary>The button that shows a mode's information, as a menu bubble.</summary>
		public static GameModesData.ModeBubble InstantiateGamemodeInfoButton(string modeName, Texture2D title, Texture2D backdrop, string description, string categories, string roles) =>
			new GameModesData.ModeBubble
			{
				name = modeName,
				icon = title != null ? Sprite.Create(title, new Rect(0, 0, title.width, title.height), Vector2.one * 0.5f) : null,
				settingsIcon = backdrop != null ? Sprite.Create(backdrop, new Rect(0, 0, backdrop.width, backdrop.height), Vector2.one * 0.5f) : null,
				description = string.Join("\n", new[] { description, categories, roles }.Where(s => !string.IsNullOrEmpty(s)))
			};
	}
}
