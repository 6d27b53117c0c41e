using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LoadingSceneHandlers
{
	/// <summary>
	/// The loading screen's side of the main manager's start-up: its message, the sign-in it asks for,
	/// and the test menu's search filters and player settings, filled from the player's saved values.
	/// </summary>
	public partial class LoadingSceneHandler : MonoBehaviour
	{
		private const string SearchMapKey = "SearchMap", SearchModeKey = "SearchMode", PlayerNameKey = "PlayerName",
			RandomizeSpritesKey = "RandomizeSprites", PlayerColorKey = "PlayerColor", LsdKey = "LSD", ChatBubbleKey = "ChatBubble";

		/// <summary>The test menu's inputs.</summary>
		[Serializable]
		public class TestMenu
		{
			public GamepadNavigationGridElement dropdown_Map;
			public GamepadNavigationGridElement dropdown_Mode;
			public TMP_InputField playerName;
			public Toggle randomizeSprites;
			public TMP_Dropdown playerColor;
			public Toggle lsd;
			public GameObject lsdImage;
			public Toggle chatBubble;
		}

		public TestMenu testMenu = new TestMenu();
		public GameObject loadingPanel;
		public TMP_Text loadingMessage;
		/// <summary>Modes the client keeps out of the mode filter.</summary>
		public List<string> hiddenModes = new List<string>();
		/// <summary>The role the player's streak is kept for.</summary>
		public RoleType Role;
		public bool isLoaded;

		public void SetMessageToLoadingScreen(string message)
		{
			if (loadingMessage != null) loadingMessage.text = message;
			Debug.Log($"[Loading] {message}");
		}

		/// <summary>Signs in with the platform last used unless the player is signed in already.</summary>
		public async Task<MainManager.RequestState> AttemptToLoginConditionally()
		{
			if (VerificationHandler.I.isSignedIn) return MainManager.RequestState.SUCCESS;
			SetMessageToLoadingScreen("Signing in");
			return await VerificationHandler.I.SignInWithPlatform() ? MainManager.RequestState.SUCCESS : MainManager.RequestState.ERROR_INVALID_SIGNIN;
		}

		public void FinishLoading()
		{
			isLoaded = true;
			if (loadingPanel != null) loadingPanel.SetActive(false);
		}

		/// <summary>Fills the search filters: the first with the maps, the second with the modes.</summary>
		public void GenerateSearchFilterMaps(List<GameObject> dropdowns)
		{
			List<string>[] lookups = { MainManager.I.mapNameLookup, MainManager.I.gamemodeNameLookup };
			for (int i = 0; i < dropdowns.Count && i < lookups.Length; i++)
			{
				TMP_Dropdown dropdown = dropdowns[i].GetComponent<TMP_Dropdown>();
				dropdown.ClearOptions();
				dropdown.AddOptions(lookups[i] ?? new List<string>());
			}
		}

		public void FilterOutHiddenModesClient() =>
			testMenu.dropdown_Mode?.dropdown?.options.RemoveAll(option => hiddenModes.Contains(option.text));

		public void SetRoomSearchSettingBaseValues()
		{
			testMenu.dropdown_Map.dropdown.SetValueWithoutNotify(PlayerPrefs.GetInt(SearchMapKey, 0));
			testMenu.dropdown_Mode.dropdown.SetValueWithoutNotify(PlayerPrefs.GetInt(SearchModeKey, 0));
			testMenu.dropdown_Map.dropdown.onValueChanged.AddListener(value => PlayerPrefs.SetInt(SearchMapKey, value));
			testMenu.dropdown_Mode.dropdown.onValueChanged.AddListener(value => PlayerPrefs.SetInt(SearchModeKey, value));
		}

		public void SetPlayerNameBaseValue()
		{
			if (testMenu.playerName == null) return;
			testMenu.playerName.text = PlayerPrefs.GetString(PlayerNameKey, string.Empty);
			testMenu.playerName.onEndEdit.AddListener(value => PlayerPrefs.SetString(PlayerNameKey, value));
		}

		public void SetRandomizeSpritesBaseValue() => BindToggle(testMenu.randomizeSprites, RandomizeSpritesKey);

		public void SetPlayerColorBaseValue()
		{
			if (testMenu.playerColor == null) return;
			testMenu.playerColor.SetValueWithoutNotify(PlayerPrefs.GetInt(PlayerColorKey, 0));
			testMenu.playerColor.onValueChanged.AddListener(value => PlayerPrefs.SetInt(PlayerColorKey, value));
		}

		/// <summary>The LSD toggle shows its image while on.</summary>
		public void SetLSDImageOnChange()
		{
			BindToggle(testMenu.lsd, LsdKey);
			if (testMenu.lsd == null || testMenu.lsdImage == null) return;
			testMenu.lsdImage.SetActive(testMenu.lsd.isOn);
			testMenu.lsd.onValueChanged.AddListener(testMenu.lsdImage.SetActive);
		}

		public void SetChatBubbleOnChange() => BindToggle(testMenu.chatBubble, ChatBubbleKey);

		/// <summary>A soft-gagged player plays under a generated "Player_" name and can't change it.</summary>
		public void PlayerGaggedChangeName()
		{
			string name = "Player_" + UnityEngine.Random.Range(1000, 10000);
			PlayerPrefs.SetString(PlayerNameKey, name);
			if (testMenu.playerName == null) return;
			testMenu.playerName.text = name;
			testMenu.playerName.interactable = false;
		}

		private static void BindToggle(Toggle toggle, string key)
		{
			if (toggle == null) return;
			toggle.SetIsOnWithoutNotify(PlayerPrefs.GetInt(key, 0) == 1);
			toggle.onValueChanged.AddListener(on => PlayerPrefs.SetInt(key, on ? 1 : 0));
		}
	}
}
