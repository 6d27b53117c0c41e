/*
 * Declares the state of the lobby player customization MonoBehaviour. Part of it is UI, prefab and
 * sub-panel references grouped under Separator and Header attributes; the rest is private runtime
 * state for grid paging, swiping, tab movement, searching, achievements and panel open/close
 * flags. Public fields and fields marked [SerializeField] are serialized by Unity and assigned in
 * the Inspector, while private fields without that attribute start at their C# defaults on every
 * instance. Most private collections and every Coroutine handle have no initializer, so they are
 * null until assigned. Two static members are shared by all instances instead of being stored per
 * panel.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using DG.Tweening;
using Handlers.CommonHandlers;
using Handlers.CommonHandlers.UIHandlers;
using Handlers.LoadingSceneHandlers;
using Handlers.PrefabAttachedHandlers;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Utilities;
using Color = UnityEngine.Color;
using Object = UnityEngine.Object;

namespace Handlers.LobbyHandlers;

public partial class PlayerCustomizationPanelHandler : MonoBehaviour
{
	[Separator("UI", true)] [SerializeField]
	private CanvasGroup canvasGroup;
	[SerializeField] private GameObject blockerImage;
	[SerializeField] private GameObject loadingAnimObject;
	[SerializeField] private GameObject loadingPanel;
	[SerializeField] private GameObject customizationBlocker;
	[SerializeField] private Button backButton;
	
	[Separator("Empty Sprites", true)]
	public Sprite emptySprite;
	public Sprite noSprite;
	public Sprite randomSprite;
	
	[Separator("Prefabs", true)]
	public GameObject unlockablePrefab;
	public GameObject unlockableRewardPrefab;
	public GameObject bannerPrefab;
	public GameObject cardPrefab;
	public GameObject materialPrefab;
	
	[Separator("Tabs", true)] 
	public SerializableDictionary<string, CollectablesTabHandler> tabs;
	public ToggleGroup collectibleToggleGroup;
	public ToggleGroup tabsToggleGroup;
	public Color[] deselectedTabColors;
	public Color[] selectedTabColors;
	
	/// <summary>
	/// None of these grid collections has an initializer, so each is null until assigned.
	/// itemsGridPaging maps an int key to a list of string keys, and gridSelections nests a
	/// string-to-string map under each outer string key.
	/// </summary>
	private List<GridItem> itemsInSubTab;
	private Dictionary<int, List<string>> itemsGridPaging;
	private Dictionary<string, GridItem> itemGrid;
	private Dictionary<string, Dictionary<string, string>> gridSelections;
	/// <summary>
	/// Starts at 0 because it is an int field with no initializer.
	/// </summary>
	private int currentPage;
	/// <summary>
	/// Coroutine handles stay null until a started coroutine is stored in them.
	/// </summary>
	private Coroutine setupItemsGridCoroutine;
	private Coroutine moveTabCoroutine;
	/// <summary>
	/// Adding a key that is already in a HashSet changes nothing, so the set never holds
	/// duplicates; it is null until assigned.
	/// </summary>
	private HashSet<string> favouritedUnlockableHashSet;

	[Separator("Paging System", true)]
	[SerializeField] private TMP_Text pageText;
	[SerializeField] private Button upButton;
	[SerializeField] private Button downButton;
	[SerializeField] private RectTransform swipeDetection;
	/// <summary>
	/// All swipe flags start false and lastInputPos starts at Vector3.zero.
	/// </summary>
	private bool isSwiping = false;
	private bool hasSwiped = false;
	private Vector3 lastInputPos;
	private bool inSwipeCooldown = false;
	/// <summary>
	/// The running value starts at 0f, below its 0.25f ceiling in MAX_SWIPE_COOLDOWN.
	/// </summary>
	private float swipeCooldown = 0f;
	/// <summary>
	/// These const values are inlined at compile time and cannot be tuned in the Inspector.
	/// </summary>
	private const float MAX_SWIPE_COOLDOWN = 0.25f;
	private const int SWIPE_THRESHOLD = 85;
	private const int MOVE_TAB_X_POS_END = -1000;
	private const float MOVE_TAB_DURATION = 0.3f;

	[Separator("Color Panel", true)]
	public GameObject colorPaletteButton;
	public Button[] colorButtons;
	/// <summary>
	/// These private arrays are not serialized, so they stay null until assigned. colorButtons, by
	/// contrast, is filled in the Inspector.
	/// </summary>
	private Image[] buttonFills;
	private TextMeshProUGUI[] buttonX;
	public Animator colorMenu;
	public int currentColor;

	[Separator("Currency", true)] 
	[SerializeField] private CurrencyCustomizationHandler[] currencyHandlers;
	[SerializeField] private GameObject tutorialGold;
	[SerializeField] private Button goldShopButton;
	
	[Separator("Level/XP Slider", true)] 
	public Slider xpSlider;
	public TextMeshProUGUI xpText, boostRemainingText;
	public TextMeshProUGUI[] levelTexts;
	public GameObject glowObject;
	
	[Separator("Goose Panel", true)] 
	[Header("Goose")]
	public GooseCosmeticUIHandler gooseUIHandler;
	public GooseCosmeticUIHandler craftableGooseUIHandler;
	public Transform gooseContainer;
	public GameObject gooseShadow;
	public string emojiId, petId;
	
	[Header("Pet Info")]
	public PetInfoPrefabHandler petInfoPrefab;
	public Transform petInfoContainer;
	/// <summary>
	/// The empty-list initializer only applies until Unity deserializes the public field, which
	/// then replaces it with the list set in the Inspector.
	/// </summary>
	public List<PetInfoPrefabHandler> petInfos = new();
	public GameObject petInfoLabel;
	public TextMeshProUGUI gameBonusText;
	public TextMeshProUGUI petUsesText;
	public PetInfoPanelHandler petInfoPanel;
	public TextMeshProUGUI petOfTheWeekText;
	
	[Header("Cards/Banners")]
	public GameObject bannerObj;
	public GameObject cardObj;
	public Transform gooseBannerContainer, gooseCardContainer;
	public TextMeshProUGUI[] bannerPlayerNames;

	[Header("Unlockable Texts/Tiers")]
	public RectTransform upperTextContainer;
	public TextMeshProUGUI[] flavorTitles, flavorDescs;
	/// <summary>
	/// These private single references are not serialized and are null until assigned. They are
	/// separate fields from the public flavorTitles and flavorDescs arrays.
	/// </summary>
	private TextMeshProUGUI flavorTitle, flavorDesc;
	public Image unlockableTier;
	public TextMeshProUGUI unlockableTierText;
	public GameObject originObject;
	public TextMeshProUGUI originText;
	
	[Separator("Balance", true)]
	public GameObject botPanel;
	public TextMeshProUGUI silverCurrencyText;
	public TextMeshProUGUI goldCurrencyText;
	
	[Separator("Buy Panel", true)]
	public GameObject[] lockRequirements;
	public TextMeshProUGUI[] lockTexts;
	/// <summary>
	/// These are private and unserialized, like flavorTitle above, so they are null until assigned.
	/// </summary>
	private GameObject lockRequirement;
	private TextMeshProUGUI lockText;
	public Transform recipesContainer;
	public GameObject recipePrefab;
	
	public GameObject singleCostContainer;
	public TextMeshProUGUI singleCostText;
	public GameObject freeCostContainer;
	
	public CurrencyCostPrefabHandler craftSingleCostHandler;
	public Transform craftCostContainer;
	public GameObject singleCostPrefab;
	public EventTrigger buyButton, freeButton, craftBuyButton, craftButton;
	public ModularUIButtonHandler buyButtonModular, freeButtonModular, craftBuyButtonModular, craftButtonModular;
	
	public GameObject doubleCostContainer;
	public TextMeshProUGUI[] doubleCostTexts;
	public EventTrigger[] doubleButtons;
	public ModularUIButtonHandler[] doubleButtonsModular;
	public Transform buttonContainer;
	public Transform customizeButtonParent;
	public ConfirmPanelHandler confirmPanel;

	/// <summary>
	/// These fields are public, so Unity serializes this buying state and shows it in the
	/// Inspector; any value set there becomes the starting value.
	/// </summary>
	public bool isBuying;
	public string tabBuyingFrom, subTabBuyingFrom;
	public bool closeAfterBuy;
	
	[Separator("Shop Panel", true)]
	public GooseShop.GooseShopHandler shopPanel;
	
	[Separator("Claw Machines Panel", true)]
	public ClawMachinePanelHandler clawMachinePanel;
	public ClawMachinePrizePanel clawMachinePrizePanel;
	public Transform gooseClawContainer;
	
	[Separator("Battle Pass", true)]
	public BattlePassPanelHandler battlePassPanel;

	[Separator("Dust Shop Panel", true)]
	[Header("Goose UI")]
	[SerializeField] private GameObject goosePodium;
	[SerializeField] private Image[] goosePodiumColorPieces;
	[SerializeField] private Color defaultPodiumColor;
	[SerializeField] private Transform dustButtonParent;

	[Header("Panel")]
	[SerializeField] private GameObject comingSoonText;
	[SerializeField] private GameObject rotationTimerObj;
	[SerializeField] private TMP_Text rotationTimer;
	
	/// <summary>
	/// All four dictionaries share one private declaration, so none is serialized and each is null
	/// until assigned.
	/// </summary>
	private Dictionary<string, GridItem> customizeUnlockables, dustShopUnlockables, achievementItems, achievementUnlockables;
	/// <summary>
	/// A DateTime field with no initializer holds DateTime.MinValue until set. The two flags after
	/// it start false.
	/// </summary>
	private DateTime nextRotationTime;
	private bool rotationTimerStarted;
	private bool refreshingDustShop;

	[Separator("Achievements Panel", true)]
	[Header("Upper Text")]
	public TextMeshProUGUI achievementTitle;
	public TextMeshProUGUI achievementDesc;
	public GameObject achievementProgressBarContainer;
	public Slider achievementProgressBar;
	public TextMeshProUGUI achievementProgressBarText;

	[Header("Reward panel")] 
	[SerializeField] private GameObject achievementRewardsObj;
	[SerializeField] private Transform achievementRewardsContainer;
	[SerializeField] private AchievementRewardUI achievmentRewardPrefab;
	/// <summary>
	/// Starts as an empty list, and because it is private and unserialized it is never replaced by
	/// Inspector data.
	/// </summary>
	private List<AchievementRewardUI> currentAchievementRewards = new ();
	/// <summary>
	/// Unity does not serialize static fields, so this value of 3 is not in the Inspector. It is
	/// shared by every instance, and because it is not readonly, any code can reassign it at
	/// runtime.
	/// </summary>
	public static int MAX_ICONS = 3;
	
	[Header("Total Achievement Slider")]
	[SerializeField] private Slider totalAchievementSlider;
	[SerializeField] private TextMeshProUGUI totalAchievementText;

	[Header("Sorting")] 
	public GameObject achievementSortOptionPanel;
	/// <summary>
	/// Null until assigned, like unlockableSortOptionHandlers below.
	/// </summary>
	private SortOptionHandler[] achievementSortOptionHandlers;
	private string lastUnlockableTypeSelected;

	#region Unlockable Searching/Filtering

	[Separator("Unlockable Searching/Filtering", true)]
	[Header("Search")]
	public RectTransform searchInputFieldContainer;
	public TMP_InputField searchInputField;
	public Sprite searchFieldActiveSprite, searchFieldInactiveSprite;
	public Image searchIcon, clearSearchIcon;
	public Color searchIconActiveColor, searchIconInactiveColor;
	
	private Coroutine searchCoroutine;
	/// <summary>
	/// The const value 0.25f matches MAX_SWIPE_COOLDOWN.
	/// </summary>
	private const float SEARCH_COOLDOWN = 0.25f;
	
	[Header("Sorting")]
	public ModularUIButtonHandler sortButton;
	public GameObject unlockableSortOptionPanel;
	private SortOptionHandler[] unlockableSortOptionHandlers;
	
	[Header("Filter")]
	public ModularUIButtonHandler filterButton;
	public UnlockableFilterHandler unlockableFilterHandler;
	
	/// <summary>
	/// The explicit null initializers here behave the same as the defaults: both fields are null
	/// until assigned.
	/// </summary>
	private string[] searchInputs = null;
	private List<string> localizedSearchableKeys = null;

	#endregion

	[Separator("Outfit Preset", true)] 
	public OutfitPresetHandler outfitPresetPanel;
	public ModularUIButtonHandler outfitButton;
	
	[Separator("Code Redeem", true)]
	public Assets.Scripts.Handlers.LobbyHandlers.CodeRedeemHandler codeRedeemHandler;
	public ModularUIButtonHandler codeRedeemButton;
	
	[Separator("Loading Popup", true)]
	[SerializeField] private GameObject popup;
	[SerializeField] private TMP_Text popupHeader;
	[SerializeField] private TMP_Text popupMessage;
	[SerializeField] private Button popupButton;
	[SerializeField] private TMP_Text popupButtonText;
	[SerializeField] private GameObject popupLoadingObj;

	[Separator("Tutorial", true)]
	public ClippyTutorialArrows tutorialArrows;
	
	[Separator("Gamepad Navigation", true)]
	[SerializeField] private GamepadNavHelper gamepadNavHelper;
	[SerializeField] private Toggle materialsToggle, cardsToggle;
	[SerializeField] private ScrollRect materialsScrollRect;
	[SerializeField] private List<Toggle> leftSidePanelToggles;
	[SerializeField] private Transform craftingTogglesParent;
	[SerializeField] private Transform cardsBannersTogglesParent;
	[SerializeField] private Transform giftingTogglesParent;
	[SerializeField] private Button backToMainMenuButton;
	[SerializeField] private ScrollRect achievementsScrollView;
	[SerializeField] private Button colorExitButton;
	/// <summary>
	/// One [SerializeField] applies to every declarator in the statement, so both bannersButton and
	/// cardsButton are serialized.
	/// </summary>
	[SerializeField] private MainUIButtonHandler[] bannersButton, cardsButton;
	[SerializeField] private List<GamepadNavigationGridElement> tabToggleElements;
	[SerializeField] private ModularUIButtonHandler randomOutfitButton;
	public bool openedAfterGame;
	
	/// <summary>
	/// This static array holds five UnlockablesHandler keys and is shared by all instances. It is
	/// not serialized by Unity. Because the field is not readonly, both the array reference and its
	/// elements can be changed at runtime.
	/// </summary>
	public static string[] ValidRandomUnlockableTypes = { UnlockablesHandler.CARD_KEY, UnlockablesHandler.BANNER_KEY, UnlockablesHandler.EMOJI_KEY, UnlockablesHandler.PET_KEY, UnlockablesHandler.PETFART_KEY };

	/// <summary>
	/// lastIndex starts at 0 and onGrid starts false.
	/// </summary>
	private int lastIndex = 0;
	private bool onGrid;

	/// <summary>
	/// rJoystickAction is null until assigned, and the two flags declared after it start false.
	/// </summary>
	private InputAction rJoystickAction;
	private bool releasedAfterSelecting, movedGrid;
	/// <summary>
	/// fls is a delegate that takes an int and flu takes no arguments. Both are null until
	/// assigned, and invoking either while null throws a NullReferenceException.
	/// </summary>
	private Action<int> fls;
	private Action flu;

	/// <summary>
	/// All five lifecycle flags start false.
	/// </summary>
	private bool isDiscardingChanges;
	private bool init;
	private bool isOpening;
	private bool isClosing;
	private bool canClosePanel;

	/// <summary>
	/// Both HashSets are null until assigned.
	/// </summary>
	private HashSet<string> selectedAchievementUnlockables, storedAchievementUnlockables;
	private Coroutine openingPanelCoroutine;
	private Coroutine refreshTranslationsCoroutine;
	private Coroutine unlockAllCoroutine;
	private Coroutine setupBuyUnlockableNavigationCoroutine;
	
	/// <summary>
	/// Both indices start at 0.
	/// </summary>
	private int currentTab, currentSubTab;

	/// <summary>
	/// The seven lastValid strings have no initializer, so each is null until assigned.
	/// </summary>
	private string lastValidHat;
	private string lastValidClothes;
	private string lastValidEyes;
	private string lastValidFart;
	private string lastValidPet;
	private string lastValidBanner;
	private string lastValidCard;
}
