/*
 * Holds the state of a Unity voting panel: inspector-assigned vote prefabs, timer widgets, skip
 * and action buttons, chat and assassin panels, gamepad highlights, and runtime vote bookkeeping.
 * A static Instance field gives other code one shared access point. Subscriptions to the
 * OnOpenPanel event go to a private delegate. Only fields and that event are declared here.
 */
using System;
using System.Collections.Generic;
using Handlers.CommonHandlers;
using Handlers.CommonHandlers.UIHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.VotingHandlers
{
	public partial class VotingPanelHandler : MonoBehaviour
	{
		/// <summary>
		/// Groups the role icon, vote checkmark images and per-role sprite sets so the inspector
		/// shows them as one serializable block.
		/// </summary>
		[Serializable]
		public struct VotingCheckmarkDisplay
		{
			/// <summary>
			/// Each entry pairs a role with on and off sprites for both its button and its
			/// checkmark.
			/// </summary>
			[Serializable]
			public struct VoteCheckmarkSet
			{
				[SearchableEnum]
				public RoleType roleType;

				public Sprite buttonOn;

				public Sprite buttonOff;

				public Sprite checkmarkOn;

				public Sprite checkmarkOff;
			}

			[Header("References")]
			public Image icon;

			public HorizontalLayoutGroup numberOfVotesContainer;

			public Image[] voteCheckmarks;

			public Button iconButton;

			public Material grayscale;

			[Header("Values")]
			public VoteCheckmarkSet[] voteCheckmarkSets;
		}

		/// <summary>
		/// Static, so the field is shared by every instance of the class rather than held by one
		/// panel object.
		/// </summary>
		public static VotingPanelHandler Instance;

		public const string BLANK_VOTER_ID = "";

		public const string VOTING_VIEW_KEY = "Voting View Key";

		[Header("Debugs")]
		[SerializeField]
		private bool debugMode;

		[SerializeField]
		private bool show16Players;

		[Header("Vote Prefabs")]
		public GameObject votePrefab;

		public VotedPrefabHandler votedPrefab;

		public GameObject emptyVotePrefab;

		[Header("UI References")]
		[SerializeField]
		private Image backgroundImage;

		[SerializeField]
		private Canvas meetingCanvas;

		[SerializeField]
		private BlockingPanel blockingPanel;

		public SandboxVotingHandler sandboxVotingHandler;

		public Transform votesContainer;

		public GridLayoutGroup votesGridLayoutGroup;

		[Header("Timer")]
		public TextMeshProUGUI timeLeft;

		public TextMeshProUGUI finalCountdown;

		public Slider timerSlider;

		public Image timerSliderFill;

		public GameObject openingStatementsDivider;

		public GameObject discussionTimeDivider;

		[Header("Skip Buttons")]
		public GameObject skipVotePanel;

		public VotePrefabHandler skipVote;

		public Button skipVoteButton;

		[Header("Buttons")]
		public GameObject chatButton;

		public Image chatButtonFill;

		public Button helpButton;

		public Button assassinButton;

		public bool mapButtonShowing;

		public Button mapButton;

		[SerializeField]
		private Button dreamButton;

		public VotingCheckmarkDisplay votingCheckmarkDisplay;

		public Color[] skipButtonColors;

		[SerializeField]
		private CanvasGroup[] keybindsToDisable;

		[Header("Panels")]
		public AssassinPanelHandler assassinPanelHandler;

		public ChatPanelHandler meetingChatPanelHandler;

		public RectTransform meetingChatPanelRect;

		private bool showingChatPanel;

		[Header("Gamepad")]
		[SerializeField]
		private GamepadNavHelper gamepadNavHelper;

		[SerializeField]
		private Image helpHighlight;

		[SerializeField]
		private Button chatSendButton;

		[SerializeField]
		private Image chatSendHighlight;

		[SerializeField]
		private TMP_InputField chatInputField;

		[SerializeField]
		private Image assassinHighlight;

		[SerializeField]
		private Image dreamHighlight;

		/// <summary>
		/// Keyed by string id, so each id maps to at most one vote handler. Dictionary.Add throws
		/// on a duplicate key, while indexer assignment replaces the old handler. Readonly fixes
		/// only the reference, so entries can still be added and removed.
		/// </summary>
		public readonly Dictionary<string, VotePrefabHandler> votesObjects = new Dictionary<string, VotePrefabHandler>();

		private readonly List<GameObject> emptyVotes = new List<GameObject>();

		private bool isVotingPanelOpen;

		private string reportedBodyId;

		private string currentReporter;

		private Color votePanelColor;

		private Color emptyVotePanelColor;

		private static readonly Color votePanelRed;

		private static readonly Color emptyPanelRed;

		private static readonly Color sliderGreen;

		private static readonly Color sliderYellow;

		private static readonly Color sliderRed;

		private Color baseContainerColor;

		private Action onOpenPanel;

		/// <summary>
		/// Add and remove forward to the private onOpenPanel delegate. A handler added twice runs
		/// twice and needs two removals. The delegate is null while no handler is attached.
		/// </summary>
		public event Action OnOpenPanel
		{
			add
			{
				onOpenPanel += value;
			}
			remove
			{
				onOpenPanel -= value;
			}
		}
	}
}
