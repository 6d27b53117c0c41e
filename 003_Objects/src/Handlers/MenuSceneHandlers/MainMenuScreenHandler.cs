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
		}

		private void Start()
		{
		}

		public void SetNickname()
		{
		}

		private void FixedUpdate()
		{
		}

		private void OnGUI()
		{
		}

		public MenuSoundHandler GetMenuSoundHandler()
		{
			return null;
		}

		private void Internal_TransitionTo(CanvasGroup to)
		{
		}

		public void TransitionTo(CanvasGroup to)
		{
		}

		public void TransitionToInstant(CanvasGroup to)
		{
		}

		public void UpdateAllStrings(TMP_InputField inputField)
		{
		}

		public void UpdateAllStringsOnEndEdit(TMP_InputField inputField)
		{
		}

		public void CloseApplication()
		{
		}

		public void OpenURL(string discord)
		{
		}

		public void OpenOverwolfPanel()
		{
		}

		public void OpenClientSettings()
		{
		}

		public void OpenCustomizationPanel(string subTab)
		{
		}

		public void OpenShopPanel()
		{
		}

		public CanvasGroup GetCurrentScene()
		{
			return null;
		}

		public CanvasGroup GetStartScene()
		{
			return null;
		}
	}
}
