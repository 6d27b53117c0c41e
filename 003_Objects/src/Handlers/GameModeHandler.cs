/*
 * Represents one game mode entry. Load merges the mode's own categories and settings with the
 * overlay's common ones, registers each setting under the category at its categoryIndex, then
 * hides the object; the loaded flag stops it from running twice. SelectGameMode loads first, then
 * highlights the button. OnChangeGameModeClicked records the sibling index as the current mode.
 * ChangeSelectedGameMode passes the mode to RolesHandler and, in the main menu, starts the
 * transition into the game.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers
{
	public partial class GameModeHandler : MonoBehaviour
	{
		public string name;

		public string id;

		public EGameMode mode;

		[SerializeField]
		private Image icon;

		[SerializeField]
		private Image selected;

		[SerializeField]
		private Image highlight;
		public Image Highlight { get => highlight; }

		[SerializeField]
		private Toggle toggle;
		public Toggle Toggle { get => toggle; }

		[SerializeField]
		public ScrollRect GameModeContainer = null;

		[SerializeField]
		public float SetToPosition;

		private bool loaded = false;

		public bool hideButton = false;

		[Header("This array defines the settings for this specific gamemode.", order = 0)]
		[Space(-10, order = 1)]
		[Header("All settings added to this array will be displayed", order = 2)]
		[Space(-10, order = 3)]
		[Header("when the current gamemode is selected", order = 4)]
		[Space(10, order = 5)]
		[Space(25)]
		public bool enableAllRolesByDefault = false;

		public SettingsHandler.SettingObjectHandler[] settingObjectHandlers;

		[Header("This array defines the settings for this specific gamemode.", order = 0)]
		[Space(-10, order = 1)]
		[Header("All settings added to this array will be displayed", order = 2)]
		[Space(-10, order = 3)]
		[Header("when the current gamemode is selected", order = 4)]
		[Space(10, order = 5)]
		[Space(25)]
		public SettingsHandler.CategoryHandler[] categoryHandlers;

		/// <summary>
		/// Enabling also selects this mode as current; disabling only blocks interaction; a missing
		/// toggle makes this do nothing.
		/// </summary>
		public void SetButtonActive(bool status)
		{
			if(toggle != null) {
				toggle.interactable = status;

				if(status)
				{
					OnChangeGameModeClicked(true);
				}
			}
		}

		public void Load()
		{
			if (loaded)
				return;

			var categories = new List<SettingsHandler.CategoryHandler>();
			var settings = new List<SettingsHandler.SettingObjectHandler>();

			categories.AddRange(categoryHandlers);
			settings.AddRange(settingObjectHandlers);

			// Common categories are appended after the mode's own, so categoryIndex counts across
			// both: with two own categories, index 2 is the first common one.
			for (var i = 0; i < GameModeOverlayUI.CommonCategories.Length; i++)
			{
				var common = GameModeOverlayUI.CommonCategories[i];
				categories.Add(common);
			}

			// Common settings are merged only when an overlay exists. Any setting already listed
			// in a common category is skipped, so it isn't registered twice.
			if(FindObjectOfType<GameModeOverlayUI>() != null)
			{
				for (var i = 0; i < GameModeOverlayUI.CommonSettings.Length; i++)
				{
					var common = GameModeOverlayUI.CommonSettings[i];
					if (GameModeOverlayUI.CommonCategories.Any(c => c.settingObjectHandlers.Contains(common)))
						continue;
					settings.Add(common);
				}
			}

			// Each setting is initialised before registration, and its category's array is rebuilt
			// with the handler appended at the end.
			for (var j = 0; j < settings.Count; j++)
			{
				settings[j].Init();

				var category = categories[settings[j].settingObject.categoryIndex];

				var objs = category.settingObjectHandlers.ToList();
				objs.Add(settings[j]);
				category.settingObjectHandlers = objs.ToArray();
			}

			// The entry deactivates its own object once the merge is done.
			gameObject.SetActive(false);

			loaded = true;
		}

		public void OnChangeGameModeClicked(bool isOn)
		{
			if (isOn)
			{
				var gameModeProperties = FindObjectOfType<GameModeProperties>();
				// The mode index is the entry's position among its siblings.
				gameModeProperties.CurrentGameMode = transform.GetSiblingIndex();
				GameSettingsHandler.Instance.cachedGameModeIndex = gameModeProperties.CurrentGameMode;
			}
		}

		public void ChangeSelectedGameMode(bool isOn)
		{
			if (isOn)
			{
				GameObject.FindObjectOfType<RolesHandler>().SetGameModeHandler(mode);

				// Only from the main menu does selection also switch spectate and menu state,
				// start a transition and hook GameStart to the transition start.
				if (GameSettingsHandler.Instance.launchContext == GameSettingsHandler.LaunchContext.MENU)
				{
					SpectatorManager.Instance.SetSpectateState(SpectatorManager.SpectateState.WAITING_IN_LOBBY);
					global::MenuScene.MenuSceneManager.Instance.SetMenuState(global::MenuScene.MenuSceneManager.MenuState.CONNECTING);
					TransitionManager.Instance.Transition();
					TransitionManager.Instance.onTransitionStart += global::MenuScene.MenuSceneManager.Instance.GameStart;
				}
			}
		}

		public void SelectGameMode(bool status)
		{
			Load();
			SelectButton(status);
		}

		/// <summary>
		/// The entry joins the parent ToggleGroup only if no group is set yet; without a button it
		/// logs a warning and returns.
		/// </summary>
		public void SelectButton(bool status)
		{
			if(toggle.group == null)
				toggle.group = GetComponentInParent<ToggleGroup>();

			GameModeButtonHandlerUI button = transform.GetComponent<GameModeButtonHandlerUI>();

			// checking if button is selected to change the background color of the button
			if (button == null)
			{
				Debug.LogWarning("Button for " + name + " not found");
				return;
			}

			button.SelectButton(status);
		}
	}
}
