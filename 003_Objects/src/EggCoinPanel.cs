/*
 * A Unity component that holds the scene references and runtime state for a results panel showing
 * coin awards, balance, XP breakdown, level progress and flight pass progress, with animation and
 * sound. The serialized fields are wired in the Inspector, and the unserialized private fields
 * hold per-run state that starts at its default value.
 */
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// As a MonoBehaviour it must sit on a GameObject, and every serialized reference below stays
/// unassigned until it is set in the Inspector or in code.
/// </summary>
public class EggCoinPanel : MonoBehaviour
{
	   [Separator("Animation", true)]
	   [SerializeField]
	   private Animator animator;
	   [SerializeField]
	   private AudioSource audioSource;
	   [SerializeField]
	   private GameObject parentPanel;
	   [SerializeField]
	   private AudioSource bgSound;
	   [SerializeField]
	   private AudioClip blip;
	   [SerializeField]
	   private AudioClip click;
	   [SerializeField]
	   private AudioClip eggsplosion;
	   [SerializeField]
	   private AudioClip endCoins;

	   [Separator("Currency", true)]
	   [SerializeField]
	   private Image[] currencyIcons;
	   [SerializeField]
	   private TextMeshProUGUI balanceText;
	   [SerializeField]
	   private GameObject coinBalanceObj;
	   [SerializeField]
	   private TextMeshProUGUI numbertext;
	   [SerializeField]
	   private TextMeshProUGUI petBonusText;
	   [SerializeField]
	   private TextMeshProUGUI bountyText;
	   [SerializeField]
	   private TextMeshProUGUI shortGameText;

	   /// <summary>
	   /// These counters are not serialized, so each run starts with false and zero rather than a
	   /// saved value.
	   /// </summary>
	   private bool addingCoins;
	   private int coinCount;
	   private int awardCoins;
	   /// <summary>
	   /// The balances are long while the coin counts are int, so a balance can exceed int.MaxValue
	   /// but a single award cannot.
	   /// </summary>
	   private long currentBalance;

	   [Separator("XP", true)]
	   [SerializeField]
	   private GameObject xpListContainer;
	   [SerializeField]
	   private TextMeshProUGUI xtext;
	   [SerializeField]
	   private TextMeshProUGUI xpBase;
	   [SerializeField]
	   private TextMeshProUGUI xpWTS;
	   [SerializeField]
	   private TextMeshProUGUI xpTaskBoost;
	   [SerializeField]
	   private TextMeshProUGUI xpPaidBoost;
	   [SerializeField]
	   private TextMeshProUGUI xpGeneralBoost;
	   [SerializeField]
	   private TextMeshProUGUI totalXp;
	   [SerializeField]
	   private TextMeshProUGUI levelBarLabel;
	   [SerializeField]
	   private Slider levelBarSlider;
	   [SerializeField]
	   private Image levelUpFlash;
	   [SerializeField]
	   private Transform levelNumberGlyph;
	   [SerializeField]
	   private TextMeshProUGUI levelNumber;
	   [SerializeField]
	   private TextMeshProUGUI levelNumberFloat;
	   [SerializeField]
	   private GameObject xpBoostGlow;
	   [SerializeField]
	   private TextMeshProUGUI boostRemainingText;

	   [Separator("Flight Pass", true)]
	   [SerializeField]
	   private GameObject flightPassBar;
	   [SerializeField]
	   private TextMeshProUGUI flightPassBarLabel;
	   [SerializeField]
	   private Slider flightPassBarSlider;
	   [SerializeField]
	   private Image flightPassBarFill;
	   [SerializeField]
	   private Image flightPassGlyph;
	   [SerializeField]
	   private Image flightPassNextStepFlash;
	   [SerializeField]
	   private Image flightPassStepFill;
	   [SerializeField]
	   private TextMeshProUGUI flightPassStepNumber;
	   [SerializeField]
	   private TextMeshProUGUI flightPassAmount;

	   [Separator("Test", true)]
	   [SerializeField]
	   private bool isTesting;

	   private ScorePackage testPackage;
	   private bool open;
	   private float speed;
	   private float startingSize;
	   private float finishSize;
	   private float finishSizeText;
	   private long newAccountBalance;
	   private string empty;
	   /// <summary>
	   /// Not serialized, so it holds only what is assigned at runtime.
	   /// </summary>
	   private ScorePackage activeScorePackage;
	   private string[] allCurrenciesFromPackage;
	   private int currencyCount;
	   private FlightPass selectedFlightPass;
}
