using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Scene-wide single instance through Singleton; Awake calls base.Awake before anything else,
    /// so the instance is set up before the buttons are disabled.
    /// </summary>
    public class PlayerButtonController : Singleton<PlayerButtonController>
    {
        /// <summary>
        /// Read-only view of the same dictionary that holds registered buttons, keyed by button
        /// name. Callers get the live instance, not a copy, so changes to it show up here.
        /// </summary>
        public Dictionary<string, UIButton> RegisteredButtonList => RegisteredButtons;

        /// <summary>
        /// Fixed registration key for the use button. Lookups by name must pass exactly this
        /// string.
        /// </summary>
        public const string USE_BUTTON_NAME = "use";

        /// <summary>
        /// Fixed registration key for the minimap button.
        /// </summary>
        public const string MINIMAP_BUTTON_NAME = "minimap";

        #region Internal Refs

        [Header("Refs")]
        [SerializeField] private Transform playerNamesParent;

        [Header("Anchors")]
        [SerializeField] private Transform _minimapAnchor;
        [SerializeField] private Transform _primaryRoleActionAnchor;
        [SerializeField] private Transform _secondaryRoleActionAnchor;
        [SerializeField] private Transform _tertiaryRoleActionAnchor;
        [SerializeField] private Transform _useAnchor;
        [SerializeField] private Transform _reportAnchor;
        [SerializeField] private Transform _joystickAnchor;
        [SerializeField] private Transform _fartAnchor;

        [Header("Specific UI")]
        [SerializeField] private Transform _gameModeOverlayParent;

        /// <summary>
        /// Counterparts of the desktop anchors above. The same button kind can sit at either set
        /// depending on the platform layout.
        /// </summary>
        [Header("Mobile Anchors")]
        [SerializeField] private Transform _primaryRoleActionMobileAnchor;
        [SerializeField] private Transform _secondaryRoleActionMobileAnchor;
        [SerializeField] private Transform _tertiaryRoleActionMobileAnchor;
        [SerializeField] private Transform _useMobileAnchor;
        [SerializeField] private Transform _reportMobileAnchor;
        [SerializeField] private Transform _joystickMobileAnchor;
        [SerializeField] private Transform _fartMobileAnchor;
        [SerializeField] private Transform _minimapMobileAnchor;

        [Header("Counter")]
        [SerializeField] private CanvasGroup counterCanvas;
        [SerializeField] private TextMeshProUGUI counterText;

        /// <summary>
        /// Bounce settings for the round counter text: a start value, a duration and a scale,
        /// shaped over time by counterEffect_bounceCurve.
        /// </summary>
        [SerializeField] private float counterEffect_bounceValueStart;
        [SerializeField] private float counterEffect_bounceDuration;
        [SerializeField] private float counterEffect_bounceScale;

        [SerializeField] private AnimationCurve counterEffect_bounceCurve;

        [Header("Sprites")]
        public Sprite enterVentSprite;
        public Sprite exitVentSprite;
        public Sprite killSprite;
        public Sprite sabotageSprite;
        public Sprite useSprite;
        public Sprite reportSprite;
        public Sprite sampleSprite;
        public Sprite morphSprite;
        public Sprite eatSprite;
        public Sprite silenceSprite;
        public Sprite mediateSprite;
        public Sprite mediatingSprite;
        public Sprite investigateSprite;
        public Sprite infectSprite;
        public Sprite zoomSprite;
        public Sprite zoomOutSprite;
        public Sprite scanSprite;
        public Sprite notesSprite;
        public Sprite vampireSprite;
        public Sprite pitchforkSprite;
        public Sprite forensicsSprite;
        public Sprite spectateInSprite;
        public Sprite spectateOutSprite;
        public Sprite spectateNextSprite;
        public Sprite openDoorSprite;
        public Sprite closeDoorSprite;
        public Sprite knockSprite;
        public Sprite heliumSprite;
        public Sprite bombSprite;
        public Sprite fogInSprite;
        public Sprite fogOutSprite;
        public Sprite ninjaSprite;
        public Sprite dragSprite;
        public Sprite dropSprite;
        public Sprite invisibilitySprite;
        public Sprite astralSprite;
        public Sprite pelicanSprite;
        public Sprite mummyTransformSprite;
        public Sprite mummyTransformBackSprite;
        public Sprite thrallGrabSprite;
        public Sprite thrallLetGoSprite;
        public Sprite esperPsychicAttack;
        public Sprite esperDeathCount;
        public Sprite stalkSprite;
        public Sprite whisperSprite;
        public Sprite detectCorruptionSprite;
        public Sprite sameCorruptionSprite;
        public Sprite differentCorruptionSprite;
        public Sprite compareCorruptionSprite;
        public Sprite ritualSprite;
        public Sprite corruptSprite;
        public Sprite detectCrowTargetsSprite;
        public Sprite expelSoulsSprite;
        public Sprite markHauntSprite;
        public Sprite chickenFinishSprite;
        public Sprite chickenReviveSprite;
        public Sprite cupidMarkSprite;
        public Sprite cupidRemoveMarkSprite;
        public Sprite implantSprite;
        public Sprite collectSprite;
        public Sprite implantKillSprite;
        public Sprite parasiteSprite;
        public Sprite droneTransformSprite;
        public Sprite owlPickPocket;
        public Sprite owlMoveSpeed;
        public Sprite owlReroll;
        public Sprite sniperAimSprite;
        public Sprite sniperAimOffSprite;
        public Sprite sniperShootSprite;
        public Sprite survivalistHideSprite;
        public Sprite killInactiveSprite;
        public Sprite scanOffSprite;
        public Sprite mimeMarkSprite;
        public Sprite mimeSprite;
        public Sprite exitDreamSprite;
        public Sprite ravenKill;
        public Sprite lucidDreamerTeleport;
        public Sprite hawkAtomicBreath;
        public Sprite sensorSprite;
        public Sprite monsterScent;
        public Sprite monsterSpeedBoost;
        public Sprite witchDoctorEyeClosed;
        public Sprite witchDoctorEyeOpen;
        public Sprite cuckooLayEgg;
        public Sprite cuckooEggCounter;

        #endregion Internal Refs

        [Space(10)]
        [SerializeField] private GameObject buttonPrefab;
        [SerializeField] private GameObject miniMapButtonPrefab;
        [SerializeField] private GameObject cooldownButtonPrefab;
        [SerializeField] private GameObject cooldownCounterButtonPrefab;
        [SerializeField] private GameObject gaugeButtonPrefab;
        [SerializeField] private GameObject counterButtonPrefab;
        [SerializeField] private GameObject chargeButtonPrefab;
        [SerializeField] private GameObject HUDTextPrefab;
        [SerializeField] private GameObject joystickPrefab;
        /// <summary>
        /// Runtime instance, kept out of serialization so it is not saved into the scene or prefab.
        /// </summary>
        [System.NonSerialized] public Joystick joystick;
        [SerializeField] private GameObject fartMobileButtonPrefab;
        /// <summary>
        /// Runtime instance, kept out of serialization like joystick.
        /// </summary>
        [System.NonSerialized] public FartMobileButton fartMobileButton;

        /// <summary>
        /// Keyed by button name, so one name maps to at most one button. The dictionary type
        /// rejects a duplicate key on Add.
        /// </summary>
        private readonly Dictionary<string, UIButton> RegisteredButtons = new Dictionary<string, UIButton>();

        /// <summary>
        /// Always false in this class, so checks against it never block interactables.
        /// </summary>
        public static bool InteractablesDisabled => false;

        /// <summary>
        /// Always false in this class, as with InteractablesDisabled.
        /// </summary>
        public static bool PelicanDisabled => false;

        private bool disableButtons = false;
        /// <summary>
        /// Plain flag with no side effect on set. Assigning it does not enable or disable any
        /// button by itself.
        /// </summary>
        public bool DisableButtons
        {
            get { return disableButtons; }
            set
            {
                disableButtons = value;
            }
        }

        public Transform PlayerNamesParent => playerNamesParent;
        public Transform primaryRoleActionAnchor => _primaryRoleActionAnchor;
        public Transform secondaryRoleActionAnchor => _secondaryRoleActionAnchor;
        public Transform tertiaryRoleActionAnchor => _tertiaryRoleActionAnchor;
        public Transform useAnchor => _useAnchor;
        public Transform reportAnchor => _reportAnchor;
        public Transform joystickAnchor => _joystickAnchor;
        public Transform fartAnchor => _fartAnchor;
        public Transform minimapAnchor => _minimapAnchor;
        public Transform GameModeOverlayParent => _gameModeOverlayParent;

        /// <summary>
        /// HUD text entries keyed by name, kept apart from the button dictionary so a text and a
        /// button may share a name.
        /// </summary>
        private readonly Dictionary<string, TMP_Text> registeredHUDText = new Dictionary<string, TMP_Text>();

        /// <summary>
        /// Last value shown by the counter. Starts at 0.
        /// </summary>
        private int lastCounterValue = 0;

        /// <summary>
        /// Separate handles for the counter loop and its bounce effect, so each can be stopped on
        /// its own.
        /// </summary>
        private Coroutine counterCoroutine;
        private Coroutine counterEffectCoroutine;

        /// <summary>
        /// Selects which counter coroutine LaunchCounter runs.
        /// </summary>
        public enum CounterType
        {
            CrowHuntCounter,
            ZoneCounter,
            DownedCounter,
            RespawnCounter
        }

        /// <summary>
        /// Order matters here: base.Awake runs first so the singleton is in place, then every
        /// button starts disabled until something enables it.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            DisableAllButtons();
        }

        private void Start()
        {
        }

        /// <summary>
        /// In this class it always sets button to null and returns false. Callers must check the
        /// return value before using the out parameter.
        /// </summary>
        public bool RegisterButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, out UIButton button, bool interactable = true)
        {
            button = null;
            return false;
        }

        /// <summary>
        /// Always returns false with a null cooldownButton in this class.
        /// </summary>
        public bool RegisterCooldownButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, float maxCooldown, out UICooldownButton cooldownButton, bool interactableOverride = false, bool interactable = true)
        {
            cooldownButton = null;
            return false;
        }

        /// <summary>
        /// Always returns false with a null cooldownButton in this class.
        /// </summary>
        public bool RegisterCounterCooldownButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, float maxCooldown, out UICounterCooldownButton cooldownButton, bool interactableOverride = false, bool interactable = true)
        {
            cooldownButton = null;
            return false;
        }

        /// <summary>
        /// Always returns false with a null gaugeButton in this class.
        /// </summary>
        public bool RegisterGaugeButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, out UIGaugeButton gaugeButton, bool interactable = true)
        {
            gaugeButton = null;
            return false;
        }

        /// <summary>
        /// Always returns false with a null counterButton in this class.
        /// </summary>
        public bool RegisterCounterButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, int startingCount, out UICounterButton counterButton, bool interactableOverride = false, bool interactable = true)
        {
            counterButton = null;
            return false;
        }

        /// <summary>
        /// Always returns false with a null chargeButton in this class, whatever charge limits are
        /// passed.
        /// </summary>
        public bool RegisterChargeButton(string buttonName, InputManager.EInputAction_GameControls keybind, Transform anchor, int startingCount, int maxCharge, int minCharge, int minInteractableCharge, float increaseChargeRate, float decreaseChargeRate, out UIChargeButton chargeButton, bool interactableOverride = false, bool interactable = true)
        {
            chargeButton = null;
            return false;
        }

        private static void MoveButtonToAnchor(Transform anchor, GameObject obj)
        {
        }

        public void DeleteButton(string buttonName)
        {
        }

        private void DeleteButton(UIButton button)
        {
        }

        /// <summary>
        /// Always false here, even for names that are in RegisteredButtons.
        /// </summary>
        public bool HasButton(string buttonName)
        {
            return false;
        }

        private void Update()
        {
        }

        public void SetObjectActive(bool active)
        {
        }

        public void EnableAllButtons(bool changeVisibility = false)
        {
        }

        public void DisableAllButtons()
        {
        }
        /// <summary>
        /// Overload that takes the names to leave untouched.
        /// </summary>
        public void DisableAllButtons(string[] ignoreButtons)
        {
        }

        public void DeleteAllButtons()
        {
        }

        public void JoystickPreferred(bool joystickPreffered)
        {
        }

        /// <summary>
        /// Always returns null here. Callers must handle a null text.
        /// </summary>
        public TMP_Text RegisterHUDText(string HUDTextName, Transform anchor)
        {
            return null;
        }

        public void DeleteHUDText(string HUDTextName)
        {
        }

        public void LaunchCounter(CounterType type)
        {
        }

        public void StopCounter()
        {
        }

        private void ResetCounter()
        {
        }

        private void EnableCounterText(bool show)
        {
        }

        private void PlayCountEffect()
        {
        }

        private void StopCounterTextEffect()
        {
        }

        /// <summary>
        /// Each counter coroutine ends at once, before its first frame.
        /// </summary>
        private IEnumerator C_CounterCrowHunt()
        {
            yield break;
        }

        private IEnumerator C_CounterZoneTimer()
        {
            yield break;
        }

        private IEnumerator C_CounterRespawn()
        {
            yield break;
        }

        private IEnumerator C_CounterDownedTimer()
        {
            yield break;
        }

        private IEnumerator C_CounterTextEffect_Bounce()
        {
            yield break;
        }

        /// <summary>
        /// The lookup helpers below always return null here, so callers need a null check.
        /// </summary>
        public UIButton GetButtonFromRoleButton(RoleButton roleButton)
        {
            return null;
        }

        public void ClickButton(UIButton button)
        {
        }

        public UIButton GetButtonFromKey(string key)
        {
            return null;
        }

        public UIButton GetButtonFromAnchor(Transform anchor)
        {
            return null;
        }

        public UIButton GetButtonFromKeybind(InputManager.EInputAction_GameControls keybind)
        {
            return null;
        }

    }
}
