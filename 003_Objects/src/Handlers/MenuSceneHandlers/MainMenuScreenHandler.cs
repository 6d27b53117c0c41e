using System.Linq;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.LobbyHandlers;
using Managers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.MenuSceneHandlers
{
	public class MainMenuScreenHandler : Singleton<MainMenuScreenHandler>
	{
		/// <summary>
		/// SerializeField keeps this private field assignable from the Inspector.
		/// </summary>
		[SerializeField]
		private MenuSoundHandler menuSoundController;

		[SerializeField]
		private CanvasGroup startCanvas;

		[SerializeField]
		private Image tutorialNotification;

		private CanvasGroup currentScene;

		private CanvasGroup targetScene;

		/// <summary>
		/// As a public const, this value is copied into other code at compile time, so rebuild
		/// callers after changing it.
		/// </summary>
		public const float TRANSITION_TIME = 0.4f;

		private float startTime;

		private float progress;

		private bool transitionAnimationRunning;

		private bool transitionIsBehind;

		public TMP_InputField[] nicknames;

		public TextMeshProUGUI version;

		/// <summary>
		/// Public const strings are copied into compiled callers, so a changed key only reaches
		/// them after they are rebuilt.
		/// </summary>
		public const string INPUT_NICKNAME_KEY = "nick name";

		/// <summary>
		/// As a public const, this value is also copied into callers at compile time.
		/// </summary>
		public const string TUTORIAL_KEY = "Tutorial";

		private float inactivityTimer;

		private float inactivityTimerThreshold;

		private bool listenerRemoved;

		protected override void Awake()
		{
			base.Awake();
			// The menu opens on its start canvas; a player idle this long is taken back to it.
			currentScene = startCanvas;
			inactivityTimerThreshold = 600f;
		}

		private void Start()
		{
			if (version != null && MainManager.I != null && MainManager.I.Version != null)
				version.text = "v" + MainManager.I.Version.VersionHotFix;
			// The tutorial's badge shows until the player has seen the tutorial.
			if (tutorialNotification != null)
				tutorialNotification.gameObject.SetActive(PlayerPrefs.GetInt(TUTORIAL_KEY, 0) == 0);
			SetNickname();
			foreach (TMP_InputField nickname in nicknames)
			{
				TMP_InputField field = nickname;
				field.onValueChanged.AddListener(_ => UpdateAllStrings(field));
				field.onEndEdit.AddListener(_ => UpdateAllStringsOnEndEdit(field));
			}
		}

		/// <summary>
		/// Shows the saved nickname in every nickname field; the player goes by it (its Photon nickname, which the rooms
		/// it plays in show).
		/// </summary>
		public void SetNickname()
		{
			string saved = PlayerPrefs.GetString(INPUT_NICKNAME_KEY, string.Empty);
			foreach (TMP_InputField nickname in nicknames)
				nickname.SetTextWithoutNotify(saved);
			if (!string.IsNullOrEmpty(saved))
				Photon.Pun.PhotonNetwork.NickName = GGDManager.SavConstants.Nickname = saved;
		}

		private void FixedUpdate()
		{
			if (transitionAnimationRunning)
			{
				progress = Mathf.Clamp01((Time.time - startTime) / TRANSITION_TIME);
				if (currentScene != null) currentScene.alpha = 1f - progress;
				targetScene.alpha = progress;
				if (progress >= 1f) TransitionToInstant(targetScene);
			}

			// Any key, click or pointer move counts as activity; an idle player goes back to the start canvas.
			if (UnityEngine.Input.anyKey || UnityEngine.Input.GetAxis("Mouse X") != 0f || UnityEngine.Input.GetAxis("Mouse Y") != 0f)
				inactivityTimer = 0f;
			else
				inactivityTimer += Time.fixedDeltaTime;
			if (inactivityTimer >= inactivityTimerThreshold && startCanvas != null && currentScene != startCanvas && !transitionAnimationRunning)
			{
				inactivityTimer = 0f;
				TransitionTo(startCanvas);
			}
		}

		private void OnGUI()
		{
			// Nothing is drawn by immediate-mode GUI here; activity is read in FixedUpdate.
		}

		public MenuSoundHandler GetMenuSoundHandler()
		{
			return menuSoundController;
		}

		/// <summary>Starts the fade: the target canvas shows and takes input while the current one fades out.</summary>
		private void Internal_TransitionTo(CanvasGroup to)
		{
			targetScene = to;
			startTime = Time.time;
			progress = 0f;
			transitionAnimationRunning = true;
			to.gameObject.SetActive(true);
			to.alpha = 0f;
			to.interactable = true;
			to.blocksRaycasts = true;
			if (currentScene != null)
			{
				currentScene.interactable = false;
				currentScene.blocksRaycasts = false;
			}
		}

		/// <summary>Fades from the canvas shown to another over TRANSITION_TIME; one asked for mid-fade waits for the fade to end.</summary>
		public void TransitionTo(CanvasGroup to)
		{
			if (to == null) return;
			if (transitionAnimationRunning)
			{
				transitionIsBehind = true;
				TransitionToInstant(targetScene);
			}
			if (to == currentScene) return;
			inactivityTimer = 0f;
			Internal_TransitionTo(to);
		}

		/// <summary>Shows the canvas at once, hiding the one shown.</summary>
		public void TransitionToInstant(CanvasGroup to)
		{
			if (to == null) return;
			transitionAnimationRunning = false;
			transitionIsBehind = false;
			if (currentScene != null && currentScene != to)
			{
				currentScene.alpha = 0f;
				currentScene.interactable = false;
				currentScene.blocksRaycasts = false;
				currentScene.gameObject.SetActive(false);
			}
			to.gameObject.SetActive(true);
			to.alpha = 1f;
			to.interactable = true;
			to.blocksRaycasts = true;
			currentScene = to;
			targetScene = null;
		}

		/// <summary>Keeps every nickname field in step with the one typed in.</summary>
		public void UpdateAllStrings(TMP_InputField inputField)
		{
			foreach (TMP_InputField nickname in nicknames)
				if (nickname != inputField) nickname.SetTextWithoutNotify(inputField.text);
		}

		/// <summary>The nickname typed, once done, is saved, shown in every field and taken (SetNickname).</summary>
		public void UpdateAllStringsOnEndEdit(TMP_InputField inputField)
		{
			UpdateAllStrings(inputField);
			PlayerPrefs.SetString(INPUT_NICKNAME_KEY, inputField.text);
			PlayerPrefs.Save();
			SetNickname();
		}

		public void CloseApplication()
		{
			Application.Quit();
		}

		public void OpenURL(string discord)
		{
			Application.OpenURL(discord);
		}

		public void OpenOverwolfPanel()
		{
		}

		public void OpenClientSettings()
		{
			GlobalPanelsHandler.Instance.ClientSettingsPanel.gameObject.SetActive(true);
		}

		/// <summary>Opens the customization panel on the tab holding the sub tab named (the other tabs hidden).</summary>
		public void OpenCustomizationPanel(string subTab)
		{
			GlobalPanelsHandler.Instance.CustomizationPanel.OpenPanel(subTab);
		}

		/// <summary>Opens the customization panel on the tab that holds its shop.</summary>
		public void OpenShopPanel()
		{
			PlayerCustomizationPanelHandler panel = GlobalPanelsHandler.Instance.CustomizationPanel;
			panel.OpenPanel(panel.tabs.Values.FirstOrDefault(tab => panel.shopPanel.transform.IsChildOf(tab.transform))?.id);
		}

		public CanvasGroup GetCurrentScene()
		{
			return currentScene;
		}

		public CanvasGroup GetStartScene()
		{
			return startCanvas;
		}
	}
}
