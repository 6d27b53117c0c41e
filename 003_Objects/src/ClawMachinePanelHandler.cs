/*
 * Runs the claw machine panel: the first time the panel is enabled it builds one selector per
 * machine in Globals.Instance.clawMachines, refreshes them and picks a machine, then moves the
 * claw every frame from mouse or gamepad input. SelectMachine is the hub: it calls
 * SwitchMachineAssets to swap sprites, sounds and colours, updates selectedMachine and the play,
 * free-play and unlock buttons, and ends in SetupMachineButtons. Unlocking goes through
 * UnlockMachine and a backend task. Prizes are shown by ShowPrize or AddAndShowPrizes and
 * dismissed by HidePrize, which clears the cached prize and reselects a default machine. The
 * static flags KeepCacheAfterPull and TriggerAchievementsAfterPull are shared between instances
 * and are read in OnEnable and HidePrize.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Objects;
using UnityEngine;
using TMPro;
using Assets.Scripts.Objects;
using ClawMachine;
using I2.Loc;
using UnityEngine.UI;
using Coffee.UIExtensions;
using Utilities;
using static DataHelper;
using static UnlockablesHelper;
using static GachaMachinesNetworkManager;
using Managers;
using Managers.SettingsManagers;

public partial class ClawMachinePanelHandler : MonoBehaviour
{
    public ClawMachineState currentState;
    /// <summary>
    /// Set to null by ClearCachedPrize, which HidePrize calls after the prize cards are hidden.
    /// </summary>
    private GachaPlayWinnings cachedPrize;
    /// <summary>
    /// ShowPrize uses this key in place of DataHelper.TUTORIAL_WIN, so the tutorial prize takes its
    /// shade count from this machine's numOfUnlockImages.
    /// </summary>
    public const string CLAW_TO_REPLACE_FOR_TUTORIAL = "MACHINE_MEDIUM";
    public const int MULTI_PULL_AMOUNT = 20;
    /// <summary>
    /// Static, so it is shared by every instance; HidePrize and the tutorial branch of
    /// TriggerAchievementsFromPull reset it to false.
    /// </summary>
    public static bool KeepCacheAfterPull;
    /// <summary>
    /// Checked in OnEnable and in HidePrize; only the tutorial branch of
    /// TriggerAchievementsFromPull sets it back to false, so after a pull on any other machine it
    /// stays set for later checks.
    /// </summary>
    public static bool TriggerAchievementsAfterPull;

    /* Selectors */
    [SeparatorAttribute("Gacha Machine Selectors", true)]
    [SerializeField] private SerializableDictionary<string, ClawMachineSprites> clawMachineSprites;
    [System.Serializable]
    public partial class ClawMachineSprites
    {
        /// <summary>
        /// Looked up by machine key. OnEnable and SwitchMachineAssets fall back to the
        /// MACHINE_DEFAULT entry for keys with no entry, so that entry must exist in the serialized
        /// dictionary.
        /// </summary>
        [HeaderAttribute("Machine")]
        public Sprite machineForeground;
        public Sprite machineSelector;
        /// <summary>
        /// SwitchMachineAssets slides the foreground to this anchored position over one second and
        /// shifts the background by the difference from where the foreground currently sits.
        /// </summary>
        public Vector2 machineLocation;
        public Vector2 purchaseButtonLocation;
        public float selectorHeight;

        [HeaderAttribute("Meter")]
        public Sprite[] meterFillSprites;
        public Sprite[] meterXSprites;
        public Color backgroundColor;
        /// <summary>
        /// Both the free-play and the paid branch of SwitchMachineAssets animate the left meter
        /// outline towards this colour; only the kind of animation differs.
        /// </summary>
        public Color bgFreePlayLeftColor;
        /// <summary>
        /// Fully transparent black (0,0,0,0) means "no right colour": the right meter half then
        /// fades out instead of being tinted, even on a free-play machine.
        /// </summary>
        public Color bgFreePlayRightColor;
        /// <summary>
        /// Position and scale are applied with one-second smooth moves whenever a machine is
        /// switched to.
        /// </summary>
        public Vector2 machineMeterPosition;
        public Vector2 machineMeterScale;

        [HeaderAttribute("Claw")]
        public Sprite machineClaw;
        public Vector2 machineClawPosition;
        public Sprite machineClawTop;
        public Vector2 machineClawTopPosition;

        [HeaderAttribute("Handle")]
        public Sprite machineHandle;
        public Vector2 machineHandlePosition;

        [HeaderAttribute("Rewards")]
        public Sprite rewardOverlayCurrent;
        public Sprite rewardOverlayGuaranteed;
        public Sprite outOfOrderSign;
    }

    [SerializeField] private ClawMachineSelectorHandler machineSelectorPrefab;
    [SerializeField] private RectTransform machineSelectorContainer;
    [SerializeField] private RectTransform machineSelectorContainerParent;
    [SerializeField] private ToggleGroup machineToggleGroup;
    /// <summary>
    /// Built once in OnEnable and keyed by machine key. A null value means the selectors have not
    /// been built yet, and that is how OnEnable spots a first enable.
    /// </summary>
    private Dictionary<string, ClawMachineSelectorHandler> clawMachineSelectors;
    /// <summary>
    /// Changed only inside SelectMachine, and only for machines present in gachaMachineData.
    /// ResetMachine, ShowPrize, PullOrUnlockClawMachine and UnlockMachine all read it as the
    /// current machine.
    /// </summary>
    private string selectedMachine;
    /// <summary>
    /// Set to true one second after the first C_SelectFirstMachine run begins, through a delayed
    /// callback.
    /// </summary>
    private bool firstMachineWasSet;
    /// <summary>
    /// Update lets the B button close the confirm panel directly only while this is true.
    /// </summary>
    private bool canClosePanel;
    /// <summary>
    /// While true, Update skips every close-panel check. Uninitialize clears it, and
    /// IsFetchingOrPullingFromMachine reports it.
    /// </summary>
    private bool isPlayingMachine;


    /* Machine UI */
    [SeparatorAttribute("Gacha Machine UI", true)]
    [HeaderAttribute("Machine")]
    [SerializeField] private GameObject machineObj;
    [SerializeField] private Image machineForeground;
    [SerializeField] private Image machineBackground;
    [SerializeField] private GameObject machineBackgroundMeterObj;
    [SerializeField] private Image machineBackgroundMeterLeft;
    [SerializeField] private Image machineBackgroundMeterRight;
    [SerializeField] private Image machineHandle;
    [SerializeField] private Image machineClawImage;
    [SerializeField] private Image machineClawTopImage;
    [SerializeField] private Transform machineClaw;
    [SerializeField] private Transform machineClawBase;
    [SerializeField] private RectTransform pullMeter;
    [SerializeField] private Image[] completedPullObjs;
    [SerializeField] private Image meterFullImage;
    [SerializeField] private GameObject dustObj;
    [SerializeField] private TMP_Text dustText;

    /// <summary>
    /// maxAngle limits the claw tilt in degrees. maxClawBasePosition and maxClawPosition are the
    /// lower and upper local y bounds of the claw base, and Update clamps to them every frame.
    /// </summary>
    [HeaderAttribute("Machine Tweakables")]
    [SerializeField] private float maxAngle;
    [SerializeField] private float maxClawBasePosition;
    [SerializeField] private float maxClawPosition;
    /// <summary>
    /// Caps the claw's rotation speed in degrees per second; the claw base moves vertically at ten
    /// times this value.
    /// </summary>
    [SerializeField] private float clawMoveSpeed;
    [SerializeField] private float clawDropSpeed;
    [SerializeField] private float machinePullAudioDelay;
    [SerializeField] private float machinePullDuplicateAudioDelay;

    [HeaderAttribute("Prizes")]
    [SerializeField] private ClawMachinePrizeTierHandler prizeTierPrefab;
    [SerializeField] private Transform prizeTierContainer;
    [SerializeField] private Image altPrizeImage;

    [HeaderAttribute("Play Buttons")]
    [SerializeField] private RectTransform purchaseButtonsContainer;
    [SerializeField] private ModularUIButtonHandler freePlayButton;
    [SerializeField] private ModularUIButtonHandler playButton;
    [SerializeField] private ModularUIButtonHandler unlockButton;
    [SerializeField] private Image[] buttonImages;
    [SerializeField] private ConfirmPanelHandler confirmPanel;
    [SerializeField] private GameObject tutorialArrow;

    /* Audio */
    [SeparatorAttribute("Audio", true)]
    [SerializeField] private AudioSource audioSource;
    /// <summary>
    /// PlayPopSFX resets this to false after it records the machine.
    /// </summary>
    private bool isAudioPlaying;

    /// <summary>
    /// Recorded by PlayPopSFX only after the machine id is found in Globals.Instance.clawMachines.
    /// </summary>
    private string lastPopSfxMachine;

    /* Claw Machine Prize */
    [SeparatorAttribute("Claw Machine Prize", true)]
    [HeaderAttribute("Prize UI")]
    [SerializeField] private GameObject prizeContainer;
    [SerializeField] private GachaCardHandler gachaPrize;
    [SerializeField] private GachaCardHandler duplicateGachaPrize;
    [SerializeField] private GameObject guaranteedDustObj;
    [SerializeField] private TMP_Text guaranteedDust;
    [SerializeField] private TMP_Text prizeHeaderText;
    [SerializeField] private Button equipButton;
    [SerializeField] private TMP_Text equipButtonText;
    [SerializeField] private Sprite[] equipButtonSprites;
    [SerializeField] private Color[] equipButtonColors;
    [SerializeField] private Image[] eggSprites;
    [SerializeField] private Button closePrizeButton;

    [HeaderAttribute("Prize Animations")]
    [SerializeField] private ShopConfirmationHandler shopConfirmationHandler;
    [SerializeField] private Animator prizeAnimator; //animator attached to the claw machine prize container which triggers the prize animations
    /// <summary>
    /// GetClawMachinePrizeAnimation looks entries up by "type_season" keys, so every prize type
    /// needs an entry for each season key it can meet.
    /// </summary>
    [SerializeField] private SerializableDictionary<string, ClawMachinePrizeAnimation> animationObjs;
    /// <summary>
    /// Awake fills in generic state hashes; ShowPrize overwrites both with theme-specific ones
    /// before every reveal.
    /// </summary>
    private int prizeRevealHash;
    private int prizeRevealDuplicateHash;
    [System.Serializable]
    public partial class ClawMachinePrizeAnimation
    {
        public string id;
        public ClawMachineAnimationComponent[] animationComponents;
        public Color eggColor;
        /// <summary>
        /// Defaults to no delay when left unset in the inspector.
        /// </summary>
        public float delay = 0.0f;

        /// <summary>
        /// Switches whole GameObjects on or off, whereas DisableAllAnimationSprites turns off only
        /// the Image components and leaves the objects active.
        /// </summary>
        public void SetAllComponentsActive(bool active)
        {
            foreach (var item in animationComponents)
            {
                item.component.gameObject.SetActive(active);
            }
        }
    }
    [System.Serializable]
    public class ClawMachineAnimationComponent
    {
        public Image component;
        public Color overrideColor;

        /// <summary>
        /// The override colour is applied even when disabling, so a component that is enabled later
        /// shows that colour.
        /// </summary>
        public void EnableComponent(bool enable)
        {
            this.component.enabled = enable;
            this.component.color = this.overrideColor;
        }
    }

    [HeaderAttribute("Timers")]
    [SerializeField] private CurrencyCustomizationHandler eventTimer;
    /// <summary>
    /// While true, Update writes the remaining time to eventTimer each frame and clears the flag
    /// once eventTimerEndTime has passed; ResetMachine and Uninitialize also clear it.
    /// </summary>
    private bool eventTimerRunning;
    private DateTime eventTimerEndTime;

    /* Coroutines */
    private Coroutine selectMachineCoroutine;
    /// <summary>
    /// Keeping the handles lets SelectFirstMachine and SelectMachine stop a previous run before
    /// starting a new one, so at most one of each is in flight.
    /// </summary>
    private Coroutine selectFirstMachineCoroutine;

    /// <summary>
    /// With both isTestingPrize and testTriggerReset set, Update moves eventTimerEndTime to the
    /// current time every frame, which stops the countdown on its next check.
    /// </summary>
    [HeaderAttribute("Testing")]
    [SerializeField] private bool isTestingPrize;
    [SerializeField] private GachaPlayWinnings testPrize;
    [SerializeField] private bool testTriggerReset;

    /// <summary>
    /// In mouse mode this allows vertical claw-base movement. In gamepad mode Update overwrites it
    /// each frame from play.drop.
    /// </summary>
    private bool isHandleSelected;
    /// <summary>
    /// A world-space point under the cursor, which Update recomputes each frame on the mouse path.
    /// </summary>
    private Vector3 mousePos;

    /// <summary>
    /// Chooses which input path Update uses. C_EnableGamepadNav sets it only when a gamepad scheme
    /// or an active controller is detected, and PullOrUnlockClawMachine clears it.
    /// </summary>
    private bool gamepadPullFromMachine;


    // Unity built-ins
    private void Awake()
    {
        // Setup needed hash values for animations
        this.prizeRevealHash = Animator.StringToHash("claw_prize_animation");
        this.prizeRevealDuplicateHash = Animator.StringToHash("claw_prize_duplicate_animation");
    }
    private void OnEnable()
    {
        // Passed on to C_InitializeOrRefreshMachines so that the first enable always forces a
        // default machine selection.
        bool firstInit = false;
        // Selectors are created only on the first enable; later enables reuse them and only
        // refresh their display.
        if (this.clawMachineSelectors == null)
        {
            // Organize machines in order of location and free plays
            this.clawMachineSelectors = new Dictionary<string, ClawMachineSelectorHandler>();
            // Sorted by machineLocation ascending, with ties ordered by key descending: two
            // machines at location 2 keyed MACHINE_A and MACHINE_B are added B first, then A. The
            // selectors join the container in that order.
            foreach (var item in Globals.Instance.clawMachines.OrderBy(c => c.Value.machineLocation).ThenByDescending(k => k.Key).ToDictionary(k => k.Key, k => k.Value))
            {
                ClawMachineSelectorHandler handler = RuntimeAssetLoadingHandler.Instance.InstantiateAssetAsGameObject(this.machineSelectorPrefab.gameObject).GetComponent<ClawMachineSelectorHandler>();
                handler.transform.SetParent(this.machineSelectorContainer);
                // SetParent keeps the world transform by default, so the local scale is reset to
                // one after reparenting.
                handler.transform.localScale = Vector3.one;
                // Each selector gets the shared toggle group and a reference back to this panel,
                // and falls back to the MACHINE_DEFAULT sprite set when its key has none.
                handler.SetClawMachine(item.Value, this.machineToggleGroup, this, this.clawMachineSprites.TryGetValue(item.Key, out var sprites) ? sprites : this.clawMachineSprites["MACHINE_DEFAULT"]);
                this.clawMachineSelectors.Add(item.Key, handler);
            }
            firstInit = true;
        }

        //	Auto focus this panel for gamepad navigation
        UISelectionTool.Instance.SetPanelChanged(gameObject);

        // A pull that finished while the panel was closed left this flag set, so achievements are
        // handled as soon as the panel returns.
        if (ClawMachinePanelHandler.TriggerAchievementsAfterPull)
        {
            TriggerAchievementsFromPull();
        }

        // Refreshing, then selecting, runs as a coroutine because each selector's RefreshDisplay
        // is awaited in turn.
        this.StartCoroutine(this.C_InitializeOrRefreshMachines(firstInit));
    }

    private void OnDisable()
    {
        // Asks to leave gamepad pull mode; the coroutine changes nothing unless a gamepad scheme
        // is chosen or a controller is active.
        this.StartCoroutine(this.C_EnableGamepadNav(false));
    }

    private void Update()
    {
        // A testing hook: forcing the end time to now makes the timer branch below end the
        // countdown on this frame.
        if (this.isTestingPrize && this.testTriggerReset)
        {
            this.eventTimerEndTime = DateTime.Now;
        }
        if (this.eventTimerRunning)
        {
            // Measured against local DateTime.Now; once the remaining time reaches zero, the label
            // keeps its last text and the flag stops further updates.
            TimeSpan timeRemaining = this.eventTimerEndTime - DateTime.Now;
            if (timeRemaining.TotalSeconds > 0)
            {
                this.eventTimer.currencyText.text = DataHelper.GetBlueprintTimeFormattedString(timeRemaining);
            }
            else
            {
                // Reset Timer
                this.eventTimerRunning = false;
            }
        }

        // The direct B-button close needs canClosePanel; otherwise CheckToCloseCustomizePanel
        // applies its own visibility checks before closing.
        if (!this.isPlayingMachine)
        {
            if (this.canClosePanel && confirmPanel.closePanelButton != null && Globals.Instance
                .CheckButtonInput(confirmPanel.closePanelButton, XboxControllerMap.B))
            {
                this.StartCoroutine(confirmPanel.ClosePanel(confirmPanel.panel));
            }
            else
            {
                CheckToCloseCustomizePanel();
            }
        }


        // The gamepad path reads one action struct per frame: qty > 0 means pull or unlock,
        // otherwise drop, rot and machine steer the claw.
        if (this.gamepadPullFromMachine)
        {
            var play = controllerPartner.ActionPull();
            if (play.qty > 0)
            {
                // Unlocking takes priority over playing when both buttons can be used.
                if (unlockButton != null && unlockButton.canInteract)
                {
                    PullOrUnlockClawMachine();
                }
                else if (playButton != null && playButton.canInteract)
                {
                    playButton.DisablePlayButton();
                    PlayMachine();
                }
            }
            else
            {
                if (play.drop)
                {
                    this.isHandleSelected = true;
                }
                else
                {
                    this.isHandleSelected = false;
                }

                // rot is truncated to an int direction. With dir 1, clawMoveSpeed 60 and a 0.016 s
                // frame, the claw turns by 0.96 degrees, and the z angle goes down.
                int dir = (int)play.rot;

                this.machineClaw.localEulerAngles -= new Vector3(0, 0, dir * this.clawMoveSpeed * Time.deltaTime);
                // The claw base moves only while play.machine is set, at ten times the rotation
                // speed in the same direction.
                if (play.machine == true)
                {
                    this.machineClawBase.localPosition -= new Vector3(0, dir * Time.deltaTime * (this.clawMoveSpeed * 10), 0);
                }
            }
        }
        else
        {
            // The ray point is taken at a distance equal to the camera's z position, which gives
            // the world point compared with the claw below.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            this.mousePos = ray.GetPoint(Camera.main.transform.position.z);

            int dir = 0;
            // The sign of the horizontal gap gives the direction: a claw to the right of the
            // cursor gives dir 1, which lowers the z angle.
            Vector3 clawMouseDif = (this.machineClaw.position - this.mousePos);
            if (clawMouseDif.x > 0f)
            {
                dir = 1;
            }
            else if (clawMouseDif.x < -0.0f)
            {
                dir = -1;
            }

            // Speed grows with the horizontal gap times 1000, capped at clawMoveSpeed. With a cap
            // of 60, a gap of 0.02 gives 20 deg/s and a gap of 0.1 is held to 60.
            var clawRotation = (dir != 0 ? Mathf.Min(Mathf.Abs(clawMouseDif.x * 1000), this.clawMoveSpeed) : 0);
            this.machineClaw.localEulerAngles -= new Vector3(0, 0, dir * clawRotation * Time.deltaTime);

            if (this.isHandleSelected)
            {
                // Vertical speed is scaled by clawRotation / 50. With clawMoveSpeed 60 and
                // clawRotation 20 the base moves 600 × 0.4 = 240 units per second, and at zero
                // rotation dir is 0, so it stays still.
                this.machineClawBase.localPosition -= new Vector3(0, dir * Time.deltaTime * (this.clawMoveSpeed * 10) * (clawRotation == 0 ? 1f : (clawRotation / 50f)), 0);
            }
        }

        // Euler z is read back in the range [0, 360), so a left tilt shows up near 360. Each clamp
        // only acts within 30 degrees past the limit. With maxAngle 20, an angle of 25 snaps to 20
        // and an angle of 335 snaps to -20, which is stored as 340.
        if (this.machineClaw.localEulerAngles.z >= maxAngle && this.machineClaw.localEulerAngles.z < maxAngle + 30)
        {
            this.machineClaw.localEulerAngles = new Vector3(0, 0, maxAngle);
        }
        else if (this.machineClaw.localEulerAngles.z <= 360 - maxAngle && this.machineClaw.localEulerAngles.z > 360 - maxAngle - 30)
        {
            this.machineClaw.localEulerAngles = new Vector3(0, 0, -maxAngle);
        }

        // The y value is clamped to [maxClawBasePosition, maxClawPosition]; when clamping, x is
        // copied from the claw's own local x and z is set to 0.
        if (this.machineClawBase.localPosition.y >= maxClawPosition)
        {
            this.machineClawBase.localPosition = new Vector3(this.machineClaw.localPosition.x, maxClawPosition, 0);
        }
        else if (this.machineClawBase.localPosition.y <= maxClawBasePosition)
        {
            this.machineClawBase.localPosition = new Vector3(this.machineClaw.localPosition.x, maxClawBasePosition, 0);
        }
    }

    /// <summary>
    /// First every selector's display is refreshed. Then, if this is the first init, a forced
    /// select, or the selected key is now missing from both user machine dictionaries, a default
    /// machine is chosen. Finally the first-machine pass runs without a second refresh.
    /// </summary>
    public IEnumerator C_InitializeOrRefreshMachines(bool firstInit, bool forceSelect = false, bool displayError = false)
    {
        yield return this.C_RefreshClawMachines();
        if (firstInit == true || forceSelect == true || (this.selectedMachine != null &&
            DataHelper.UserData.userData.freeGachaMachineData.ContainsKey(this.selectedMachine) == false &&
            DataHelper.UserData.userData.gachaMachineData.ContainsKey(this.selectedMachine) == false))
        {
            // default(GachaMachine) is null, which sends SelectMachine down its fallback path that
            // picks a machine from the user data.
            this.SelectMachine(default(GachaMachine));
        }
        // refreshMachines is false here because C_RefreshClawMachines has just run.
        this.SelectFirstMachine(false, displayError);
        yield break;
    }

    private void SwitchMachineAssets(string key, GachaMachine machine)
    {
        // Once the fallback is applied, key stays MACHINE_DEFAULT for the rest of the method, so
        // the sound switch reaches its default case and the free-play lookup also uses that key.
        if (this.clawMachineSprites.TryGetValue(key, out var spriteContainer) == false)
        {
            key = "MACHINE_DEFAULT";
            spriteContainer = this.clawMachineSprites[key];
        }

        // Remove current goodies
        UISoundBank.Instance.msClawMachine.clawMachineBG = null;
        UISoundBank.Instance.msClawMachine.clawMachineFront = null;
        UISoundBank.Instance.msClawMachine.arrow = null;
        UISoundBank.Instance.msClawMachine.rails = null;

        //This seasonal machine is special, and doesn't have its own music.
        //In this case, we use the Houndchill music, but use seasonal SFX.
        string musicAndAudioKey = key == "MACHINE_HALLOWEEN" ? "MACHINE_HOUNDCHILL" : key;
       
        // Update aesthetics
        Sprite machineSprite = spriteContainer.machineForeground;
        // SetSeasonalMachineSprite may swap the foreground for a seasonal sprite from another
        // entry, depending on the key.
        this.SetSeasonalMachineSprite(ref machineSprite, key);
        this.machineForeground.sprite = machineSprite;
        // Claw, claw-top and handle sprites are replaced only when this machine defines them;
        // otherwise the previous machine's sprites and positions stay.
        if (spriteContainer.machineClaw != null)
        {
            this.machineClawImage.sprite = spriteContainer.machineClaw;
            this.machineClawImage.rectTransform.anchoredPosition = spriteContainer.machineClawPosition;
        }
        if (spriteContainer.machineClawTop != null)
        {
            this.machineClawTopImage.sprite = spriteContainer.machineClawTop;
            this.machineClawTopImage.rectTransform.anchoredPosition = spriteContainer.machineClawTopPosition;
        }
        if (spriteContainer.machineHandle != null)
        {
            this.machineHandle.sprite = spriteContainer.machineHandle;
            this.machineHandle.rectTransform.anchoredPosition = spriteContainer.machineHandlePosition;
        }

        //logo
        if (UISystems.Instance.clawMachinePanel.machineBackground != null)
        {
            // The background tint and meter object are changed through the panel instance held by
            // UISystems, and only when that instance has a background image.
            UISystems.Instance.clawMachinePanel.machineBackground.color = spriteContainer.backgroundColor;
            UISystems.Instance.clawMachinePanel.machineBackgroundMeterObj.SetActive(true);
        }

        // Update active sfx
        if (UISoundBank.Instance.mMClawMachine != null)
        {
            // The background sound is looked up with musicAndAudioKey, so MACHINE_HALLOWEEN plays
            // the MACHINE_HOUNDCHILL music while its front, arrow and rail sounds are set in the
            // switch below.
            UISoundBank.Instance.msClawMachine.clawMachineBG = UISoundBank.Instance.GetClawMachineBGSound(musicAndAudioKey);
        }

        //Get horns, bells, etc
        switch (key)
        {
            // Each listed key maps to its own front, arrow and rail sounds; any other key clears
            // all three, so that machine plays no extra effects.
            case "MACHINE_FIRETRUCK":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.fireTruckClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.fireTruckArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.fireTruckRails;
                break;
            case "MACHINE_BEACHDAZE":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.beachDazeClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.beachDazeArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.beachDazeRails;
                break;
            case "MACHINE_BALLOONSFRONT":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.balloonsFrontClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.balloonsFrontArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.balloonFrontRails;
                break;
            case "MACHINE_CANDYCOP":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.candyCopClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.candyCopArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.candyCopRails;
                break;
            case "MACHINE_SALLIESKISSES":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.salliesKissesClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.salliesKissesArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.salliesKissesRails;
                break;
            case "MACHINE_PRESENT":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.presentClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.presentArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.presentRails;
                break;
            case "MACHINE_SWEETHEART":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.sweetHeartClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.sweetHeartArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.sweetHeartRails;
                break;
            case "MACHINE_WATERACORN":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.waterAcornClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.waterAcornArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.waterAcornRails;
                break;
            case "MACHINE_BELLTOWER":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.bellTowerClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.bellTowerArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.bellTowerRails;
                break;
            case "MACHINE_EPICMICE":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.epicMiceClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.epicMiceArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.epicMiceRails;
                break;
            case "MACHINE_QUEENBEE":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.queenBeeClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.queenBeeArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.queenBeeRails;
                break;
            case "MACHINE_PUMPKINS":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.pumpkinsClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.pumpkinsArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.pumpkinsRails;
                break;
            case "MACHINE_HALLOWEEN":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.houndchillClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.houndchillArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.houndchillRails;
                break;
            case "MACHINE_FACTORY":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.releaseFrontClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.releaseFrontArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.releaseFrontRails;
                break;
            case "MACHINE_TENNIS":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.tennisClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.tennisArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.tennisRails;
                break;
            case "MACHINE_COTTONTAIL":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.cottonTailClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.cottonTailArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.cottonTailRails;
                break;
            case "MACHINE_EGGS":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.eggClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.eggArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.eggRails;
                break;
            case "MACHINE_BLOSSOM":
                UISoundBank.Instance.msClawMachine.clawMachineFront = UISoundBank.Instance.blossomClawMachineFront;
                UISoundBank.Instance.msClawMachine.arrow = UISoundBank.Instance.blossomArrow;
                UISoundBank.Instance.msClawMachine.rails = UISoundBank.Instance.blossomRails;
                break;
            default:
                UISoundBank.Instance.msClawMachine.clawMachineFront = null;
                UISoundBank.Instance.msClawMachine.arrow = null;
                UISoundBank.Instance.msClawMachine.rails = null;
                break;
        }

        // Counts as free play only when freeGachaMachineData has a non-null entry for the key,
        // which may be MACHINE_DEFAULT after the fallback.
        bool isFreePlay = DataHelper.UserData.userData.freeGachaMachineData.TryGetValue(key, out var freeMachine) && freeMachine != null;

        // Check that hover machine is in right position on selected machine
        // (A weird case for when you select a new machine and slide the cursor right away)
        Vector2 offsetERROR = this.selectedMachine != null && this.clawMachineSprites.TryGetValue(this.selectedMachine, out var selectedSprites)
            ? spriteContainer.machineLocation - selectedSprites.machineLocation : Vector2.zero;
        // selectedMachine still holds the previous machine here, because SelectMachine updates it
        // only after this method returns. If the previous machine sat at x 100 and the new one at
        // x 300, all three elements jump +200 at once before the smooth moves start from there.
        if (offsetERROR.x != 0)
        {
            this.machineForeground.rectTransform.anchoredPosition += new Vector2(offsetERROR.x, 0);
            this.machineBackground.rectTransform.anchoredPosition += new Vector2(offsetERROR.x, 0);
            this.machineBackgroundMeterObj.GetComponent<RectTransform>().anchoredPosition += new Vector2(offsetERROR.x, 0);
        }

        // Dynamically move background with selection
        Vector2 offset = spriteContainer.machineLocation - this.machineForeground.rectTransform.anchoredPosition;
        // The background target is worked out after any jump, so it only covers the gap still left
        // between foreground and machine location.
        this.machineBackground.SmoothPosition(1f, new Vector2(offset.x, 0));
        this.machineForeground.SmoothPosition(1f, spriteContainer.machineLocation);

        // Dynamically move meter background with selection
        var meterLine = this.machineBackgroundMeterLeft.GetComponent<Outline>();
        this.machineBackgroundMeterObj.GetComponent<Image>().color = spriteContainer.backgroundColor;
        var colorTransition = meterLine.GetComponent<ColorUITransition>();
        // A transition that is still running is stopped first, so two colour animations never
        // fight over the outline.
        if (colorTransition.IsPlaying()) colorTransition.KillTransition();
        // A free-play machine tweens the outline colour directly; a paid machine replays the
        // ColorUITransition from the current outline colour. Both end at bgFreePlayLeftColor.
        if (isFreePlay)
        {
            meterLine.SmoothColor(1f, spriteContainer.bgFreePlayLeftColor);
        }
        else
        {
            colorTransition.FromColor = meterLine.effectColor;
            colorTransition.ToColor = spriteContainer.bgFreePlayLeftColor;
            colorTransition.Play();
        }
        this.machineBackgroundMeterObj.GetComponent<RectTransform>().SmoothPosition(1f, spriteContainer.machineMeterPosition);
        this.machineBackgroundMeterObj.GetComponent<RectTransform>().SmoothScale(1f, spriteContainer.machineMeterScale);

        // The right meter half is tinted only on a free-play machine that defines a
        // non-transparent right colour.
        if (isFreePlay && spriteContainer.bgFreePlayRightColor != new Color(0, 0, 0, 0))
        {
            this.machineBackgroundMeterRight.SmoothColor(1f, spriteContainer.bgFreePlayRightColor);
        }
        else
        {
            // Fades the right half to alpha 0 over one second, with the last argument set to
            // ignore the time scale.
            this.machineBackgroundMeterRight.CrossFadeAlpha(0, 1f, true);
        }
    }

    /// <summary>
    /// Works on key substrings: a key containing MACHINE_HOLIDAY, MACHINE_BATTLEPASS or
    /// MACHINE_LOYALTY takes the foreground of a Halloween or winter entry, depending on
    /// IsHalloweenSeasonal. Any other key leaves the sprite as it was, and the named entries must
    /// exist in the UISystems panel's dictionary.
    /// </summary>
    private void SetSeasonalMachineSprite(ref Sprite machineSprite, string key)
    {
        //Seasonal machine sprites, linked to seasons
        if (key.Contains("MACHINE_HOLIDAY") == true)
        {
            if (EventManager.Instance.IsHalloweenSeasonal() == true)
                machineSprite = UISystems.Instance.clawMachinePanel.clawMachineSprites["MACHINE_CANDYCORNSHIMMIES"].machineForeground;
            else
                machineSprite = UISystems.Instance.clawMachinePanel.clawMachineSprites["MACHINE_SNOWSTAR"].machineForeground;
        }
        else if (key.Contains("MACHINE_BATTLEPASS") == true)
        {
            if (EventManager.Instance.IsHalloweenSeasonal() == true)
                machineSprite = UISystems.Instance.clawMachinePanel.clawMachineSprites["MACHINE_FRIGHTSFORME"].machineForeground;
            else
                machineSprite = UISystems.Instance.clawMachinePanel.clawMachineSprites["MACHINE_JINGLEJAM"].machineForeground;
        }
        else if (key.Contains("MACHINE_LOYALTY") == true)
        {
            if (EventManager.Instance.IsHalloweenSeasonal() == true)
                machineSprite = UISystems.Instance.clawMachinePanel.clawMachineSprites["MACHINE_TRICKORTREAT"].machineForeground;
            else
                machineSprite = UISystems.Instance.clawMachinePanel.clawMachineSprites["MACHINE_WINTERSWEETS"].machineForeground;
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, including selection and refresh runs, and clears
    /// the timer and playing flags.
    /// </summary>
    private void Uninitialize()
    {
        this.StopAllCoroutines();
        this.eventTimerRunning = false;
        this.isPlayingMachine = false;
    }

    // Refreshes only relevant claw machines
    public void RefreshClawMachines()
    {
        // Starts the refresh without waiting for it; C_InitializeOrRefreshMachines yields the same
        // coroutine when it needs to wait.
        this.StartCoroutine(this.C_RefreshClawMachines());
    }

    private IEnumerator C_RefreshClawMachines()
    {
        // Each RefreshDisplay is yielded in turn, so every selector finishes its refresh.
        foreach (var c in this.clawMachineSelectors)
        {
            // Each selector receives UpdateNotificationsForAllMachines as its callback, so the
            // notification badges are recomputed as refreshes complete.
            yield return c.Value.RefreshDisplay(this.UpdateNotificationsForAllMachines);
        }
    }

    // Check for "B" input to close this CustomizePanel menu
    private void CheckToCloseCustomizePanel()
    {
        // Closes only when the close button is active itself, the panel is active in the
        // hierarchy, and B is pressed on the close button.
        if (confirmPanel.closePanelButton != null && confirmPanel.panel != null)
        {
            if (confirmPanel.closePanelButton.gameObject.activeSelf && confirmPanel.panel.activeInHierarchy == true)
            {
                if (Globals.Instance.CheckButtonInput(confirmPanel.closePanelButton, XboxControllerMap.B) == true)
                {
                    this.StartCoroutine(confirmPanel.ClosePanel(confirmPanel.panel));
                }
            }
        }
    }

    public bool IsFetchingOrPullingFromMachine()
    {
        return this.isPlayingMachine;
    }

    //Updates the notification indicators for all claw machine selectors
    public void UpdateNotificationsForAllMachines()
    {
        // A machine gets a badge only when evtClawMachinesUpdatedPrizes lists its key. When that
        // list is null, every badge is cleared and the count stays 0.
        int notificationsCount = 0;
        foreach (var key in this.clawMachineSelectors.Keys)
        {
            if (DataHelper.UserData.userData.evtClawMachinesUpdatedPrizes != null &&
                DataHelper.UserData.userData.evtClawMachinesUpdatedPrizes.Contains(key) == true)
            {
                //New prize in this machine
                this.clawMachineSelectors[key].notificationObj.SetActive(true);
                ++notificationsCount;
            }
            else
            {
                //No prize
                this.clawMachineSelectors[key].notificationObj.SetActive(false);
            }
        }
        // The MACHINE_FREEPLAY selector, where there is one, shows a badge when any machine has a new prize.
        if (notificationsCount > 0)
         {
             UISystems.Instance.clawMachinePanel.clawMachineSelectors.GetValueOrDefault("MACHINE_FREEPLAY")?.notificationObj?.SetActive(true);
         }
         else
         {
             UISystems.Instance.clawMachinePanel.clawMachineSelectors.GetValueOrDefault("MACHINE_FREEPLAY")?.notificationObj?.SetActive(false);
         }
    }

    private void UnSelectAllMachines()
    {
        // Select is lazy, so SetInteractable(false) runs only when the sequence is enumerated. The
        // toggles are switched off in the WaitUntil callback, after the predicate over those
        // enumerators reports that all of them have finished.
        var coll = this.clawMachineSelectors.Select(c => c.Value.SetInteractable(false));
        this.StartCoroutine(IEnumUtils.WaitUntil(() => coll.All(c => c.MoveNext() == false), () =>
        {
            foreach (var item in this.clawMachineSelectors.Values)
            {
                item.toggle.isOn = false;
            }
        }));
    }

    /// <summary>
    /// A new request stops any earlier run, so two first-machine passes never change the toggles at
    /// once.
    /// </summary>
    private void SelectFirstMachine(bool refreshMachines = true, bool displayError = false)
    {
        if (this.selectFirstMachineCoroutine != null)
        {
            this.StopCoroutine(this.selectFirstMachineCoroutine);
        }
        this.selectFirstMachineCoroutine = this.StartCoroutine(this.C_SelectFirstMachine(refreshMachines, displayError));
    }

    /// <summary>
    /// Unlike SelectFirstMachine, this also clears the handle after stopping the coroutine.
    /// </summary>
    private void StopSelectFirstMachine()
    {
        if (this.selectFirstMachineCoroutine != null)
        {
            this.StopCoroutine(this.selectFirstMachineCoroutine);
            this.selectFirstMachineCoroutine = null;
        }
    }

    /// <summary>
    /// refreshMachines waits until every selector's RefreshDisplay enumerator has been stepped to
    /// its end before choosing a machine.
    /// </summary>
    private IEnumerator C_SelectFirstMachine(bool refreshMachines = true, bool displayError = false)
    {
        if (refreshMachines == true)
        {
            var coll = this.clawMachineSelectors.Select(c => c.Value.RefreshDisplay(this.UpdateNotificationsForAllMachines));
            yield return IEnumUtils.WaitUntil(() => coll.All(c => c.MoveNext() == false));
        }

        // On the first run, the flag is set by a one-second delayed callback and not at once.
        if (this.firstMachineWasSet == false)
        {
            this.StartCoroutine(IEnumUtils.SecondsDelay(1.0f, () => this.firstMachineWasSet = true));
        }

        // Temporarily locked selectors are skipped. Free-play machines come first, then selectors
        // ordered by unlockableYoungest, then lower machineLocation, so a free-play machine at
        // location 5 is chosen over a paid one at location 1.
        var sorted = this.clawMachineSelectors.Where(c => !c.Value.isTemporarilyLocked).OrderByDescending(f => f.Value.isFreePlay).ThenBy(f => f.Value.unlockableYoungest)
            .ThenBy(f => f.Value.machine.machineLocation).FirstOrDefault();
        // FirstOrDefault on an empty sequence of pairs gives a default pair whose Value is null,
        // which this check catches.
        if (sorted.Value != null)
        {
            yield return sorted.Value.SetInteractable(true);
            sorted.Value.toggle.isOn = true;
            // A locked pick is shown at once and then unlocked; the unlock's callback runs this
            // selection again without refreshing, which picks again once the unlock completes.
            if (sorted.Value.isLocked == true)
            {
                this.SelectMachine(sorted.Value.machine);
                yield return sorted.Value.C_Unlock(sorted.Value.machine, () => this.SelectFirstMachine(false, displayError));
            }
        }
        else if (displayError == true)
        {
            // The error alert appears only for callers that asked for it with displayError.
            TooltipHandler.Instance.AddAlert(null, "Gacha/CustomizePanelUI/machineError".AsLocalizedKey(), true, true);
        }

        yield break;
    }

    /// <summary>
    /// Restarts the download-aware selection, so only the latest requested machine id gets
    /// selected.
    /// </summary>
    private void SelectMachine(string machineId)
    {
        if (this.selectMachineCoroutine != null)
        {
            this.StopCoroutine(this.selectMachineCoroutine);
            this.selectMachineCoroutine = null;
        }
        this.selectMachineCoroutine = this.StartCoroutine(this.C_SelectMachine(machineId));
    }

    private void StopSelectMachine()
    {
        if (this.selectMachineCoroutine != null)
        {
            this.StopCoroutine(this.selectMachineCoroutine);
            this.selectMachineCoroutine = null;
        }
    }

    /// <summary>
    /// For a machine in a non-core asset bundle, waits for its download through ProgressBarHandler
    /// before it hands the machine to SelectMachine.
    /// </summary>
    public IEnumerator C_SelectMachine(string machineId)
    {
        var machine = Globals.Instance.clawMachines.TryGetValue(machineId, out var value) ? value : null;

        // Ensure proper animation occurs while selector UI is animating
        if (RuntimeAssetLoadingHandler.Instance.IsNonCoreAssetBundle(machine.machineKey))
        {
            yield return ProgressBarHandler.Instance.C_WaitOnDownload(machine.machineKey);
        }

        this.SelectMachine(machine);
        yield break;
    }

    public void SelectMachine(GachaMachine machine)
    {
        // With no machine given, the first machine with free-play data is taken, or failing that
        // the first machine missing from gachaMachineData, in the dictionary's enumeration order.
        // If neither exists, an alert is shown and nothing else changes.
        if (machine == null)
        {
            machine = Globals.Instance.clawMachines.Values.Where(c => DataHelper.UserData.userData.freeGachaMachineData.ContainsKey(c.machineKey)).FirstOrDefault() ??
                Globals.Instance.clawMachines.Values.Where(c => DataHelper.UserData.userData.gachaMachineData.ContainsKey(c.machineKey) == false).FirstOrDefault();
            if (machine == null)
            {
                TooltipHandler.Instance.AddAlert(null, "Gacha/CustomizePanelUI/noMachineUnlocked".AsLocalizedKey(), true, true);
                return;
            }

            var selected = this.clawMachineSelectors.GetValueOrDefault(machine.machineKey);
            // Only the fallback path turns on the selector's toggle; callers that pass a machine
            // handle the toggle themselves.
            if (selected != null) selected.toggle.isOn = true;
        }
        else if (RuntimeAssetLoadingHandler.Instance.IsNonCoreAssetBundle(machine.machineKey) && ProgressBarHandler.Instance.IsWaitingOnDownload(machine.machineKey))
        {
            // A machine whose bundle is still downloading is ignored here, leaving the current
            // selection and buttons as they were.
            return;
        }

        this.SwitchMachineAssets(machine.machineKey, machine); //Everything having to do with the GachaMachine variable is now done

        var key = machine.machineKey;
        var isFreePlay = DataHelper.UserData.userData.freeGachaMachineData.ContainsKey(key);
        string oldSelectedMachine = this.selectedMachine;
        //Machine at least has some unlocks shown
        if (DataHelper.UserData.userData.gachaMachineData.ContainsKey(key) == true)
        {
            // Only machines the user has data for become selectedMachine and the play button's
            // arg1; for a locked machine both keep the previous key while the unlock button is
            // shown.
            this.selectedMachine = key;
            this.playButton.actionPanelScriptableObj.arg1 = key;
            if (isFreePlay == true)
            {
                // When the machine's free pulls have run out (Amount <= 0), the free-play button
                // holds the machine's unlockable entry; otherwise it holds the remaining free-pull
                // count with both currency icons hidden.
                if (DataHelper.UserData.userData.availableFreePulls.TryGetValue(key, out var freeMachine) && freeMachine.Amount <= 0)
                {
                    this.freePlayButton.actionPanelScriptableObj.data = DataHelper.UserData.userData.gachaUnlockablesOrder[DataHelper.UserData.userData.gachaUnlockablesOrder.IndexKey(key)];
                    this.freePlayButton.buttonTextLabel.textMesh.text = this.freePlayButton.actionPanelScriptableObj.data.ToString();
                }
                else
                {
                    this.freePlayButton.actionPanelScriptableObj.data = DataHelper.UserData.userData.availableFreePulls[key];
                    this.freePlayButton.premiumCurrencyIcon.SetActive(false);
                    this.freePlayButton.regularCurrencyIcon.SetActive(false);
                    this.freePlayButton.buttonTextLabel.textMesh.text = this.freePlayButton.actionPanelScriptableObj.data.ToString();
                }

                if (this.playButton != null) this.playButton.gameObject.SetActive(false);
                // The free-play button stays hidden while estimatedPrizes holds an entry for this
                // machine.
                if (this.freePlayButton != null) this.freePlayButton.gameObject.SetActive(DataHelper.UserData.userData.estimatedPrizes.ContainsKey(key) == false);
            }
            else
            {
                if (this.playButton != null) this.playButton.gameObject.SetActive(true);
                if (this.freePlayButton != null) this.freePlayButton.gameObject.SetActive(false);
                // The cost label is formatted by a coroutine on the cost component itself, so it
                // keeps running even if this panel's coroutines are stopped.
                this.playButton.costVal.StartCoroutine(this.playButton.costVal.C_FormatCost(machine.price));
            }
            if (this.unlockButton != null) this.unlockButton.gameObject.SetActive(false);
        }
        //Locked machine
        else
        {
            // A machine with no user data shows only the unlock button.
            if (this.playButton != null) this.playButton.gameObject.SetActive(false);
            if (this.freePlayButton != null) this.freePlayButton.gameObject.SetActive(false);
            if (this.unlockButton != null) this.unlockButton.gameObject.SetActive(true);
        }
        //No matter what button is active store data on the selected button (track selected machine) 
        switch (DataHelper.UserData.userData.selectedGachaMachine = key)
        {
            // The switch expression is an assignment, so it always stores the key as the user's
            // selectedGachaMachine, and the single default case always runs.
            default:
                if (this.playButton != null)
                    this.playButton.actionPanelScriptableObj.data = machine; //this is here to allow the play button to at least try and play the tutorial machine downloads
                // The unlock button always receives the machine's unlockable, looked up by key in
                // gachaUnlockablesOrder.
                if (this.unlockButton != null) this.unlockButton.actionPanelScriptableObj.data = DataHelper.UserData.userData.gachaUnlockablesOrder[DataHelper.UserData.userData.gachaUnlockablesOrder.IndexKey(key)];
                break;
        }

        //Check to update play button to show correct currency when playing extra machines 
        this.SetupMachineButtons(machine);
    }

    public void UnlockMachine()
    {
        // selectedMachine is read before SelectMachine(default) may change it, so the unlockable
        // and the machine both come from the same selection.
        var index = DataHelper.UserData.userData.gachaUnlockablesOrder.IndexKey(this.selectedMachine);
        var unlockable = DataHelper.UserData.userData.gachaUnlockablesOrder[index];
        var machine = Globals.Instance.clawMachines[this.selectedMachine];
        // The reselect runs before the network call, so the panel already shows a default machine
        // while the unlock request is pending.
        this.SelectMachine(default(GachaMachine));
        this.StartCoroutine(this.C_UnlockMachine(unlockable, machine));
    }


    public IEnumerator C_UnlockMachine(UnlockableInfo unlockable, GachaMachine machine)
    {
        // The request is sent for the user's current plant and the unlockable's key.
        var backendTask = GachaMachinesNetworkManager.Instance.UnlockGachaMachine(DataHelper.UserData.userData.currentPlant, unlockable.key);
        // Waits one frame before the task result is read.
        yield return null;
        var response = DataHelper.GetResponseFromTask(backendTask);
        // A missing response or a missing inner response ends the coroutine with no local changes;
        // unlockableData is not touched.
        if (response == null || response.response == null)
        {
            yield break;
        }

        // The machine is looked up again by key in Globals.Instance.clawMachines, and its image
        // count is passed on to the unlock update.
        GachaMachine newMachine = Globals.Instance.clawMachines.FirstOrDefault(c => c.Key == machine.machineKey).Value;
        // The machine key is added to the user's unlockable data before the response's own update
        // coroutine runs.
        DataHelper.UserData.userData.unlockableData.Add(machine.machineKey);
        // Costs paid in premium currency or "GEARBITS" are reported as the special currency; any
        // other cost currency counts as base currency.
        Currency currency = (unlockable.unlockableCost.currency == LGConstants.PREMIUM_CURRENCY || unlockable.unlockableCost.currency == "GEARBITS") ?
            Currency.SPECIALCURRENCY : Currency.BASECURRENCY;
        this.StartCoroutine(response.response.C_UpdateUnlockablesAndCurrencyAndAns(machine.machineKey, newMachine.numOfUnlockImages, currency, response.ansBackendTask, false));
    }

    // Every time a new machine is selected - editing stuff that's universal to all machines
    private void ResetMachine()
    {
        // Reset UI + Animations
        this.machineHandle.transform.localPosition = new Vector3(510, -96);
        // Resets the handle, claw images, claw tilt, claw base position, meter-full image and dust
        // object for the newly shown machine.
        this.machineHandle.gameObject.SetActive(true);
        this.machineClawImage.gameObject.SetActive(true);
        this.machineClawImage.transform.localEulerAngles = new Vector3(0, 0, 0);
        this.machineClawTopImage.transform.localEulerAngles = new Vector3(0, 0, 10);
        this.machineClawTopImage.transform.localPosition = new Vector3(0.5f, 0, 0);
        this.machineClaw.localEulerAngles = new Vector3(0, 0, 0);
        this.machineClawBase.localPosition = new Vector3(0, 76, 0);
        this.meterFullImage.gameObject.SetActive(false);
        this.dustObj.SetActive(false);

        // Reset Meter
        for (int i = 0; i < this.completedPullObjs.Length; i++)
        {
            // Indexes clawMachineSprites directly by selectedMachine, with no MACHINE_DEFAULT
            // fallback, so the selected machine needs its own sprite entry here.
            this.completedPullObjs[i].sprite = this.clawMachineSprites[this.selectedMachine].meterFillSprites[0];
        }

        // The event countdown stops at each reset.
        this.eventTimerRunning = false;
    }

    private void SetupMachineButtons(GachaMachine machine)
    {
        GachaMachine machineToPlay = machine;
        // Without a machine, only an error naming selectedMachine is logged and the buttons are
        // left as they were.
        if (machineToPlay == null)
        {
            LogHelper.Error("Claw machine not found: {0}", this.selectedMachine);
            return;
        }
        // The machine's unlockable entry is used only by the free-play branch, for its cost
        // currency and amount.
        UnlockableInfo gachaUnlockable = DataHelper.UserData.userData.gachaUnlockablesOrder[DataHelper.UserData.userData.gachaUnlockablesOrder.IndexKey(machineToPlay.machineKey)];
        // Check player bal
        if (this.freePlayButton.gameObject.activeSelf == false)
        {
            // When the free-play button is hidden, the paid play button is enabled or disabled by
            // whether the user can pay the machine price in its currency; any other currency
            // leaves the button state alone.
            switch (machineToPlay.currency)
            {
                case LGConstants.PREMIUM_CURRENCY:
                    if (this.playButton != null && DataHelper.UserData.userData.CanChargePremiumCurrency(machineToPlay.price) == false)
                    {
                        this.playButton.DisablePlayButton();
                    }
                    else if (this.playButton != null)
                    {
                        this.playButton.EnablePlayButton();
                    }
                    break;

                case LGConstants.BASE_CURRENCY:
                    if (this.playButton != null && DataHelper.UserData.userData.CanChargeCash(machineToPlay.price) == false)
                    {
                        this.playButton.DisablePlayButton();
                    }
                    else if (this.playButton != null)
                    {
                        this.playButton.EnablePlayButton();
                    }
                    break;

            }
            // The play button's data becomes a Cost in the machine's currency, and the matching
            // currency icon is shown.
            switch (machineToPlay.currency)
            {
                case LGConstants.PREMIUM_CURRENCY:
                    if (this.playButton != null)
                    {
                        this.playButton.actionPanelScriptableObj.data = new Cost(LGConstants.PREMIUM_CURRENCY, machineToPlay.price);
                    }
                    this.playButton.premiumCurrencyIcon.SetActive(true);
                    this.playButton.regularCurrencyIcon.SetActive(false);
                    break;

                case LGConstants.BASE_CURRENCY:
                    if (this.playButton != null)
                    {
                        this.playButton.actionPanelScriptableObj.data = new Cost(LGConstants.BASE_CURRENCY, machineToPlay.price);
                    }
                    this.playButton.premiumCurrencyIcon.SetActive(false);
                    this.playButton.regularCurrencyIcon.SetActive(true);

                    break;
            }
            // The cost is formatted again here, after the currency and data have been set.
            this.playButton.costVal.StartCoroutine(this.playButton.costVal.C_FormatCost(machineToPlay.price));
            if (this.playButton != null)
            {
                this.playButton.DisableActionPanelButton();
            }
            if (this.playButton != null)
            {
                this.playButton.costVal.gameObject.SetActive(true);
            }
        }
        else
        {
            // The free-play button shows the unlock cost and its currency icon; it is disabled
            // while HasFreePlays is true and enabled otherwise.
            if (gachaUnlockable != null)
            {
                this.freePlayButton.premiumCurrencyIcon.SetActive(gachaUnlockable.unlockableCost.currency == LGConstants.PREMIUM_CURRENCY);
                this.freePlayButton.regularCurrencyIcon.SetActive(gachaUnlockable.unlockableCost.currency != LGConstants.PREMIUM_CURRENCY);
                this.freePlayButton.buttonTextLabel.textMesh.text = gachaUnlockable.unlockableCost.amount.ToString();
                if (this.HasFreePlays())
                {
                    this.freePlayButton.DisablePlayButton();
                }
                else
                {
                    DataHelper.UserData.userData.CanChargePremiumCurrency(gachaUnlockable.unlockableCost.amount);
                    DataHelper.UserData.userData.CanChargeCash(gachaUnlockable.unlockableCost.amount);
                    this.freePlayButton.EnablePlayButton();
                }
            }
        }
    }

    private IEnumerator AddAndShowPrizes(GachaPlayWinnings winnings)
    {
        // A Claw Machine never gives a Standing buddy when showing them duplicate - 
        // it's meant to be easier to obtain than the Standing buddies, and players already own all the Buddies. 
        // This is meant to convert multiple results in the buddy into a single Dust amount. 
        // There has to be a cleaner way to do this, but to do it now it needs to remove any buddies from the 
        // results, and subtract the provided dust by the orbs obtained by the duplicate. 

        winnings.offerUnlockables = new List<OfferUnlockable>();
        // Walked from the last entry backwards; entries are only read and never removed during the
        // loop.
        UnlockablesOrder userUnlockables = DataHelper.UserData.userData.gachaUnlockablesOrder;
        for (var i = userUnlockables.values.Count - 1; i >= 0; i--)
        {
            var unlockable = userUnlockables[i];
            // Only non-machine unlockables that appear in newUnlockableList become offer entries.
            if (unlockable.GetType() != typeof(GachaMachine) && winnings.newUnlockableList.Contains(unlockable.key))
            {
                var offerUnlockable = new OfferUnlockable(unlockable.key, 0, -1);

                // The last entry in the order gets index 2 and every other entry gets index 1.
                if (i == userUnlockables.values.Count - 1)
                {
                    offerUnlockable.index = 2;
                }
                else
                {
                    offerUnlockable.index = 1;
                }

                if (unlockable.GetType() == typeof(GachaPet))
                {
                    // A pet costs the smaller of its own dust and the smallest positive pet dust
                    // in the order, or 13 when no pet has positive dust. With its dust at 40 and
                    // the cheapest pet at 25, the cost is 25.
                    offerUnlockable.cost = Math.Min(unlockable.dust, userUnlockables.values.OfType<GachaPet>().Where(c => c.dust > 0).Select(c => c.dust).DefaultIfEmpty(13).Min());
                }
                else if (unlockable.GetType() == typeof(GachaBuddy))
                {
                    // A buddy costs buddyOrbForDust × BUDDY_AS_ORB, rounded. For example 3 × 2.5 =
                    // 7.5, which rounds to 8.
                    offerUnlockable.cost = Mathf.RoundToInt(DataHelper.UserData.userData.buddyOrbForDust * DataHelper.GachaDustValues.BUDDY_AS_ORB);
                }
                else
                {
                    // Any other type costs the dust of the machine whose machineKey matches its
                    // theme, or 0 when there is no such machine.
                    offerUnlockable.cost = userUnlockables.values.OfType<GachaMachine>().FirstOrDefault(c => c.machineKey == (unlockable as IThemedObject).theme)?.dust ?? 0;
                }

                winnings.OfferUnlockableAdd(offerUnlockable);
                // Each offer's cost is added to dustWon, so the total dust reported includes every
                // converted unlockable.
                winnings.dustWon += offerUnlockable.cost;
            }
        }

        // The screen blocker is placed over the prize container before any offer is shown.
        The.UiManager.SetScreenBlocker(this.prizeContainer, 110);


        // The reward type is compared in upper case. PREMIUM and BASE show a currency offer with
        // the amount won; anything else shows the unlockable offers.
        switch (winnings.rewardType.ToUpper())
        {
            case "PREMIUM":
                shopConfirmationHandler.ShowPremiumSpecial(shopConfirmationHandler.CreateAssetOffer("PREMIUM", winnings.premiumCurrencyWon), prizeContainer, AutoTooltipHandler.TooltipShopOfferingPremium, PlayerEquippedItems.OfferSource.CLAW_MACHINE);
                break;
            case "BASE":
                shopConfirmationHandler.ShowPremiumSpecial(shopConfirmationHandler.CreateAssetOffer("BASE", winnings.cashWon), prizeContainer, AutoTooltipHandler.TooltipShopOfferingVc, PlayerEquippedItems.OfferSource.CLAW_MACHINE);
                break;
            default:
                shopConfirmationHandler.dustTotalObj.SetActive(false);

                // With no offer entries, an alert is shown and the coroutine ends before any
                // unlockable offer is shown.
                if (winnings.offerUnlockables.Count == 0)
                {
                    TooltipHandler.Instance.AddAlert(null, "Gacha/CustomizePanelUI/wonGuaranteedDuplicate".AsLocalizedKey(), true, true);
                    yield break;
                }
                else if (winnings.offerUnlockables.Count > 1)
                {
                    // More than one offer also raises the alert, formatted with 0, before all of
                    // them are shown together.
                    string amount = "Gacha/CustomizePanelUI/wonGuaranteedDuplicate".AsLocalizedKey();
                    TooltipHandler.Instance.AddAlert(null, string.Format(amount, 0), true, true);
                }

                // Waits until the offer display coroutine has finished.
                yield return shopConfirmationHandler.ShowOfferUnlockable(winnings.offerUnlockables, prizeContainer, string.Empty, PlayerEquippedItems.OfferSource.CLAW_MACHINE);
                break;
        }

        yield break;
    }

    /// <summary>
    /// Returns false and shows an alert on the unlock button when the user cannot pay the price in
    /// the machine's own currency; machines with any other currency always pass.
    /// </summary>
    private bool CanPlayMachine(GachaMachine machine)
    {
        if (machine.currency.Equals(LGConstants.PREMIUM_CURRENCY) && !DataHelper.UserData.userData.CanChargePremiumCurrency(machine.price))
        {
            TooltipHandler.Instance.AddAlert(this.unlockButton.gameObject, this.unlockButton.buttonTextLabel.localizedKey);
            return false;
        }

        if (machine.currency.Equals(LGConstants.BASE_CURRENCY) && !DataHelper.UserData.userData.CanChargeCash(machine.price))
        {
            TooltipHandler.Instance.AddAlert(this.unlockButton.gameObject, this.unlockButton.buttonTextLabel.localizedKey);
            return false;
        }

        return true;
    }

    public void SetIsHandleSelected(bool isSelected)
    {
        isHandleSelected = isSelected;

        // The claw is anchored to the top centre and the grab sound plays only while the left
        // mouse button is held, passing the D_sound setting.
        if (isSelected)
        {
            //Only needed for mouse use
            if (Input.GetMouseButton(0) == true)
            {
                ((RectTransform)machineClaw).anchorMax = new Vector2(0.5f, 1f);
                ((RectTransform)machineClaw).anchorMin = new Vector2(0.5f, 1f);
                audioSource.PlayOneShff(UISoundBank.Instance.mClawMachine.clawMachineFront.handleGrabSound, SettingsController.Instance.Get_UInt<bool>("D_sound"));
            }
        }
        else
        {
            // Releasing the handle recentres the claw base horizontally and keeps its height.
            machineClawBase.transform.localPosition = new Vector3(0, machineClawBase.transform.localPosition.y, 0);
            ((RectTransform)machineClaw).anchorMax = new Vector2(0.5f, 1f);
            ((RectTransform)machineClaw).anchorMin = new Vector2(0.5f, 1f);
        }
    }
    public void ShowPrize(GachaPrize prize)
    {
        // Set prize panel text using localization
        // This needs to be preformated to perfectly align with lang files
        dustObj.SetActive(!prize.isDuplicate);

        // Duplicates use a separate card, and the dust object is hidden only for new prizes.
        GachaCardHandler prizeObj = prize.isDuplicate ? duplicateGachaPrize : gachaPrize;
        prizeObj.gameObject.SetActive(true);

        prizeObj.gachaCard.buddyLevel.gameObject.SetActive(true);
        prizeObj.gachaName.gameObject.GetComponent<RectTransform>().offsetMax = new Vector2(0.06f, 0);
        prizeObj.gachaCard.SetUnlockableColoring(prize.prizeInfo);

        prizeObj.gachaName.SetText(prize.prizeName);
        // Banner index is level minus one, so level 1 uses banner 0. Duplicates read the level
        // from the user's owned unlockable, and new prizes read it from the prize's progress.
        prizeObj.gachaCard.gachaLevel.sprite = Globals.Instance.allLevelBanners[prize.isDuplicate ?
            DataHelper.UserData.userData.gachaUnlockables[prize.prizeKey].level - 1 : prize.unlockableProgress.level - 1];

        prizeObj.gachaCard.gachaText.text = prize.prizeName;
        // Avatar and icon sprites are loaded from bundles by paths built from the prize key, its
        // lowercased theme and, for the icon, its type.
        prizeObj.gachaCard.gachaImage.sprite = RuntimeAssetLoadingHandler.Instance.LoadAssetFromBundle<Sprite>(string.Format(
            GachaCardHandler.GAMEOBJECT_FILEPATH_AVATAR, GachaCardHandler.GetAssetIconName(prize.prizeKey), prize.prizeInfo.theme.ToLower()));
        prizeObj.gachaCard.gachaIcon.sprite = RuntimeAssetLoadingHandler.Instance.LoadAssetFromBundle<Sprite>(
            string.Format(GachaCardHandler.GetAssetIconFilePath(prize.prizeInfo.theme.ToLower(), prize.prizeKey, prize.prizeInfo.type),
            GachaCardHandler.GetAssetIconName(prize.prizeKey)));

        //replace claw to tutorial machine with the similar color 
        string prizeMachineKey = this.selectedMachine;
        // Only the key used for machine data is replaced; the guaranteed-dust check below still
        // compares selectedMachine.
        if (prizeMachineKey == DataHelper.TUTORIAL_WIN)
        {
            prizeMachineKey = ClawMachinePanelHandler.CLAW_TO_REPLACE_FOR_TUTORIAL;
        }

        if (prize.isDuplicate == false)
        {
            //Claw machine data for randomized animation
            int animationPattern = RNG_Modular.Instance.RandomAbove(0);
            GachaMachine machineData;
            // For a known machine the shade index is drawn within its numOfUnlockImages; otherwise
            // the index drawn above is kept.
            if (Globals.Instance.clawMachines.TryGetValue(prizeMachineKey, out machineData))
            {
                animationPattern = RNG_Modular.Instance.RandomInRange(0, machineData.numOfUnlockImages);
            }

            prizeObj.gachaCard.gachaShade.sprite = UISystems.Instance.gachaCustomizePanel.gachaShades[animationPattern];

            // The hover shade is kept different from the main shade by stepping to the next index
            // with wrap-around: with 3 images and both draws equal to 2, hover becomes (2 + 1) % 3
            // = 0.
            int hoverPattern = RNG_Modular.Instance.RandomInRange(0, machineData.numOfUnlockImages);
            if (hoverPattern == animationPattern)
            {
                hoverPattern = (hoverPattern + 1) % machineData.numOfUnlockImages;
            }

            // A machine with a single unlock image gets no separate hover shade.
            if (machineData.numOfUnlockImages != 1)
            {
                prizeObj.gachaCard.gachaHover.sprite = UISystems.Instance.gachaCustomizePanel.gachaShades[hoverPattern];
            }
            else if (this.prizeHeaderText != null)
            {
                prizeObj.gachaCard.gachaHover.sprite = null;
            }

            // Six specific machine keys show the guaranteed-dust bubble for new prizes; it counts
            // down 4 - playCountEvent, so a playCountEvent of 1 shows 3.
            bool guaranteedDustActive = this.selectedMachine == "MACHINE_CANDYCORNSHIMMIES" ||
                                        this.selectedMachine == "MACHINE_SNOWSTAR" ||
                                        this.selectedMachine == "MACHINE_FRIGHTSFORME" ||
                                        this.selectedMachine == "MACHINE_JINGLEJAM" ||
                                        this.selectedMachine == "MACHINE_TRICKORTREAT" ||
                                        this.selectedMachine == "MACHINE_WINTERSWEETS";

            if (guaranteedDustActive)
            {
                guaranteedDust.text = "Gacha/ClawMachineUI/guaranteedDust".AsLocalizedKey().localizedString.Replace("{x}",
                    (4 - DataHelper.UserData.userData.playCountEvent).ToString());
                guaranteedDustObj.SetActive(true);
            }
            else
            {
                guaranteedDustObj.SetActive(false);
            }
        }
        else
        {
            //Special pets are guaranteed
            string guaranteeType = DataHelper.UserData.userData.playCountEvent == 4 ? "guaranteed" : "duplicate";
            // A duplicate's header uses the "guaranteed" key when playCountEvent is exactly 4, and
            // the "duplicate" key otherwise.
            prizeHeaderText.text = guaranteeType.AsLocalizedKey().localizedString;

            //Show the corner speech bubble to tell the player how close they are to getting a guarantee
            if (guaranteedDustObj != null)
            {
                guaranteedDust.text = "Gacha/ClawMachineUI/guaranteedDust".AsLocalizedKey().localizedString.Replace("{x}",
                    (4 - DataHelper.UserData.userData.playCountEvent).ToString());
                guaranteedDustObj.SetActive(true);
            }
        }

        // Hide the equipped buttons when a new prize shows 
        this.GetStoredUnlockable(string.Empty, prizeObj.gachaCard.unlockableType, prizeObj.gachaCard.gachaText.text);
        // The equip button state depends on whether the prize key is already equipped.
        this.SetEquipButton(prize);

         // Buddies get an offscreen animation
         string offsetName = string.Empty;
         // For a buddy with theme T, the states become claw_prize_animation_T_buddy and
         // claw_prize_duplicate_animation_T_buddy.
         if (prize.prizeInfo.type == typeof(GachaBuddy))
             offsetName = "_buddy";

        //Setup all needed variables to play animations based on the prize's theme
        prizeRevealHash = Animator.StringToHash("claw_prize_animation_" + prize.prizeInfo.theme + offsetName);
        prizeRevealDuplicateHash = Animator.StringToHash("claw_prize_duplicate_animation_" + prize.prizeInfo.theme + offsetName);
        // The buddy offset is joined to the state name before hashing.
        prizeAnimator.Play(prize.isDuplicate ? this.prizeRevealDuplicateHash : this.prizeRevealHash);
    }

    /// <summary>
    /// Only the Image components are turned off; their GameObjects stay active.
    /// </summary>
    private void DisableAllAnimationSprites()
    {
        foreach (var entry in this.animationObjs)
        {
            foreach (var animationComponent in entry.Value.animationComponents)
            {
                animationComponent.component.enabled = false;
            }
        }
    }

    private ClawMachinePrizeAnimation GetClawMachinePrizeAnimation(string type)
    {
        // Check for any seasonal event
        string seasonKey = "chinese"; //Chinese New Year
        // Season key priority is Sallies Kisses, then Halloween, then Holiday 2022, and otherwise
        // "chinese"; the lookup key is type, an underscore, then the season, e.g. "pet_halloween".
        if (EventManager.Instance?.GetSalliesKissesEventStatus() == EventStatus.ACTIVE)
        {
            seasonKey = "valentinesday";
        }
        else if (EventManager.Instance?.GetHalloweenEventStatus() == EventStatus.ACTIVE)
        {
            seasonKey = "halloween";
        }
        else if (EventManager.Instance?.GetHoliday2022EventStatus() == EventStatus.ACTIVE)
        {
            seasonKey = "holidays";
        }

        if (this.animationObjs != null && this.animationObjs.TryGetValue(type + "_" + seasonKey, out var value))
        {
            return value;
        }

        // A missing entry logs an error, reselects a default machine and returns null, so callers
        // must handle null.
        UnityEngine.Debug.LogError("You need to add the missing animation objects for type " + type + " in the inspector!");
        this.SelectMachine(default(GachaMachine));
        return null;
    }

    public void HidePrize()
    {
        this.prizeTierPrefab.RemoveAnimations();
        this.gachaPrize.RemoveAnimations();
        this.gachaPrize.gameObject.SetActive(false);
        this.duplicateGachaPrize.RemoveAnimations();
        this.duplicateGachaPrize.gameObject.SetActive(false);
        this.dustObj.SetActive(true);
        this.DisableAllAnimationSprites();
        // The flag is cleared before the achievement check, so only TriggerAchievementsAfterPull
        // decides whether that check runs.
        ClawMachinePanelHandler.KeepCacheAfterPull = false;
        UISystems.Instance.savingIconContainer.SetActive(false);

        if (TriggerAchievementsAfterPull == true)
        {
            TriggerAchievementsFromPull();
        }
        this.ClearCachedPrize();
        // The last step reselects through the fallback path, so after a prize the panel moves to
        // the first free-play or unowned machine and not necessarily the machine that was played.
        this.SelectMachine(default(GachaMachine));
    }

    public void ShowEventAllCollectedPopup(Action action = null)
    {
        // Add popup supporting Candy Cop all collectibles - must handle -2 amount for duplicates
        if (EventManager.Instance.IsCandyCop() && DataHelper.UserData.userData.GetFreeAvailablePullCount(DataHelper.CANDY_COP) == -2)
        {
            // The Candy Cop alert uses a free-pull count of -2 as its trigger, separate from the
            // all-collected panel below.
            TooltipHandler.Instance.AddAlert(null, "Gacha/CustomizePanelUI/candyCopAllCollected".AsLocalizedKey(), true, true);
        }

        // Show a popup when you've collected all Event Unlockables
        if (EventManager.Instance.IsSalliesKisses() && DataHelper.UserData.userData.areAllSalliesKissesItemsCollected == true                           // Sallie's Kisses Event
            || EventManager.Instance.IsHalloween() && DataHelper.UserData.userData.areAllHalloweenItemsCollected == true                                 // Halloween 2022 Event
            || EventManager.Instance.IsHalloweenSeasonal() && DataHelper.UserData.userData.areAllHalloweenSeasonalItemsCollected == true                 // All seasonal items
            || EventManager.Instance.IsHoliday2022() && DataHelper.UserData.userData.areAllHoliday2022ItemsCollected == true                             // Holiday 2022 Event
           )
        {
            // Confirming plays the click sound, starts closing the confirm panel, clears alerts
            // and only then runs the caller's action, when one was given.
            ConfirmPanelReferenceData data = new ConfirmPanelReferenceData
            {
                confirmActionMessage = "Gacha/CustomizePanelUI/allCollected".AsLocalizedKey(),
                detailedActionMessage = " ",
                confirmAction = () =>
                {
                    UISoundBank.Instance.UIElementSoundFeedbackPlay("confirm_panel_click");
                    this.StartCoroutine(confirmPanel.ClosePanel(null));
                    TooltipHandler.Instance.ClearAlerts();
                    if (action != null) action();
                }
            };
            this.StartCoroutine(UIManager.Instance.CreateConfirmOrCancelPanel(data));
        }
    }

    private void SetEquipButton(GachaPrize prize)
    {
        // Prize keys in ignoreEquipButtonPrizes get no equip button at all, and the close button
        // is left untouched.
        if (Globals.Instance.ignoreEquipButtonPrizes.Contains(prize.prizeKey) == true)
        {
            this.equipButton.gameObject.SetActive(false);
            return;
        }

        // Check if previous version of prize was equipped; disable button, disable purchase button, show valid buttons
        if (this.IsUnlockableEquipped(prize.prizeKey))
        {
            // An already equipped prize shows a disabled button using sprite 3 and colour 1, and
            // the close button is hidden; otherwise the button is enabled with sprite 1 and colour
            // 2. The arrays need at least 4 sprites and 3 colours.
            this.equipButton.gameObject.SetActive(true);
            this.equipButton.interactable = false;
            this.equipButtonText.text = "Gacha/CustomizePanelUI/equipText".AsLocalizedKey();
            this.equipButtonText.fontMaterial = null;
            this.equipButton.GetComponent<Image>().sprite = this.equipButtonSprites[3];
            this.equipButton.image.color = this.equipButtonColors[1];
            this.closePrizeButton.gameObject.SetActive(false);
        }
        else
        {
            this.equipButton.gameObject.SetActive(true);
            this.equipButton.interactable = true;
            this.equipButtonText.text = "Gacha/CustomizePanelUI/equipNow".AsLocalizedKey();
            this.equipButtonText.fontMaterial = null;
            this.equipButton.GetComponent<Image>().sprite = this.equipButtonSprites[1];
            this.equipButton.image.color = this.equipButtonColors[2];
            this.closePrizeButton.gameObject.SetActive(true);
        }
    }

    private bool IsUnlockableEquipped(string unlockableId)
    {
        // Looks up the item equipped in the prize's slot; any failure along the way returns false
        // and is never thrown.
        var equipped = DataHelper.UserData.userData.equippedItems.GetEquippedItems(PlayerEquippedItems.OfferSource.CLAW_MACHINE);

        int slotIndex;
        UnlockableInfo unlockable;
        // An unlockable that has no equippable slot logs an error and counts as not equipped.
        if (!UnlockablesHelper.IsUnlockableInEquippableSlot(unlockableId, out slotIndex, out unlockable))
        {
            LogHelper.Error("Could not find slot index for unlockable ID: {0}.", unlockableId);
            return false;
        }

        UnlockableInfo currentlyEquipped = equipped[slotIndex];
        // An empty slot means nothing is equipped there.
        if (currentlyEquipped == null)
        {
            return false;
        }

        // Sometimes there will be multiple instances of the same unlockable - just want to check to see 
        // if what we got is something equippable
        if (!Objects.UnlockableHelper.IsTypeInSlot(slotIndex, currentlyEquipped.GetType()) ||
            unlockableId != currentlyEquipped.key)
        {

            return false;
        }
        return true;
    }

    public void EquipUnlockable()
    {
        // Collects the ShopAssetPanelHandler components under the "Grid" child of the shop panel's
        // first child; the switch below indexes them by ShoppingMenuTypes values, so their order
        // must match that enum.
        var unlockables = UISystems.Instance.shoppingPanel.shopUnlockablesPanel.transform.GetChild(0).Find("Grid").GetComponentsInChildren<ShopAssetPanelHandler>();

        UISystems.Instance.journalPanel.journalXpPanel.AddXPToGachaBarVFX(this.prizeContainer, new Vector2(0, 0.8f));

        // Defaults to the pet type; if both cards are active, the duplicate card's type wins
        // because it is checked last.
        var type = typeof(GachaPet);
        if (gachaPrize.gameObject.activeInHierarchy == true)
        {
            type = gachaPrize.gachaCard.prizeInfo.type;
        }
        if (duplicateGachaPrize.gameObject.activeInHierarchy == true)
        {
            type = duplicateGachaPrize.gachaCard.prizeInfo.type;
        }

        // Each equippable slot starts the click coroutine of its matching shop entry; any other
        // slot does nothing, but the equip button is still disabled afterwards.
        switch (Objects.UnlockableHelper.GetSlotIndexForType(type))
        {
            case PlayerEquippedItems.CARRIABLE:
                StartCoroutine(unlockables[(int)UISystems.ShoppingMenuTypes.PET1].OnClickActionCoroutine());
                break;
            case PlayerEquippedItems.DECAL:
                StartCoroutine(unlockables[(int)UISystems.ShoppingMenuTypes.DECAL].OnClickActionCoroutine());
                break;
            case PlayerEquippedItems.GARDEN_GNOME:
                StartCoroutine(unlockables[(int)UISystems.ShoppingMenuTypes.GNOME].OnClickActionCoroutine());
                break;
            case PlayerEquippedItems.GLOW_REED_SKIN:
                StartCoroutine(unlockables[(int)UISystems.ShoppingMenuTypes.SKIN].OnClickActionCoroutine());
                break;
            case PlayerEquippedItems.HELD_ITEM:
                StartCoroutine(unlockables[(int)UISystems.ShoppingMenuTypes.HELD].OnClickActionCoroutine());
                break;
            case PlayerEquippedItems.JOURNAL_THEME:
                StartCoroutine(unlockables[(int)UISystems.ShoppingMenuTypes.JOURNAL].OnClickActionCoroutine());
                break;
        }

        this.equipButton.interactable = false;
    }

    public void TriggerAchievementsFromPull()
    {
        // The tutorial machine clears both static flags and shows the rating prompt through its
        // selector.
        if (this.selectedMachine == DataHelper.TUTORIAL_WIN)
        {
            KeepCacheAfterPull = false;
            TriggerAchievementsAfterPull = false;

            UISystems.Instance.clawMachinePanel.clawMachineSelectors[DataHelper.TUTORIAL_WIN]?.StartCoroutine(UISystems.Instance.clawMachinePanel.clawMachineSelectors[DataHelper.TUTORIAL_WIN].C_PromptForRating());
        }
        else if (this.selectedMachine == DataHelper.CANDY_COP)
        {
            // The Candy Cop branch only reports the achievement when PlayGamesManager exists, and
            // it leaves both flags set.
            if (PlayGamesManager.Instance != null) PlayGamesManager.Instance.UpdateAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
        }
    }

    public void ClearCachedPrize()
    {
        this.cachedPrize = null;
    }

    public void SetTutorialPlayMachineArrow(bool active)
    {
        if (this.tutorialArrow != null)
        {
            this.tutorialArrow.SetActive(active);
        }
    }

    public void PlayPopSFX(string machineId)
    {
        // A sound already playing on the source is stopped first.
        if (audioSource != null && audioSource.isPlaying == true)
        {
            UISoundBank.Instance.mClawMachine.endPopSound.StopAudioSafe(audioSource);
        }

        GachaMachine machine;
        // An unknown id logs an error and leaves lastPopSfxMachine unchanged.
        if (!Globals.Instance.clawMachines.TryGetValue(machineId, out machine))
        {
            LogHelper.Error("Claw machine not found: {0}", machineId);
            return;
        }

        lastPopSfxMachine = machineId;
        isAudioPlaying = false;
    }

    private void EmptyParent(Transform parent)
    {
        // Walks backwards because detaching a child lowers childCount and shifts the indices of
        // the children after it.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            // Detaching first takes the child out of the hierarchy at once, since Destroy only
            // removes the object at the end of the frame.
            child.SetParent(null);
            Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// Checks only that a free-pull entry exists for the selected machine, not how many pulls it
    /// has left.
    /// </summary>
    public bool HasFreePullForClawMachine()
    {
        return DataHelper.UserData.userData.availableFreePulls.ContainsKey(this.selectedMachine);
    }

    public void PullOrUnlockClawMachine()
    {
        // Any pull or unlock request made here leaves gamepad pull mode, so Update goes back to
        // mouse steering.
        this.gamepadPullFromMachine = false;
        // Without a gearbits toggle, gearbits are treated as not chosen, and the request always
        // goes down the play path.
        bool useGearbits = this.unlockButton.gearbitsToggle == null ? false : this.unlockButton.gearbitsToggle.isOn;

        UnlockableInfo gachaUnlockable;
        // A machine key with no entry in allUnlockables logs an error and stops before either
        // path.
        if (!Globals.Instance.allUnlockables.TryGetValue(this.selectedMachine, out gachaUnlockable))
        {
            LogHelper.Error("Gacha unlockable not found for machine: {0}", this.selectedMachine);
            return;
        }

        //Determine if unlocking or pulling from machine
        if (DataHelper.UserData.userData.gachaUnlockables.ContainsKey(this.selectedMachine) == false && useGearbits == true)
        {
            // Check if player has gear-bits
            if (DataHelper.UserData.userData.crateKeys < gachaUnlockable.unlockableCost.amount)
            {
                // Not enough crate keys for the unlock cost only shows an alert; nothing is
                // charged and no listener is added.
                TooltipHandler.Instance.AddAlert(unlockButton.mainButton, "utils/notEnoughGearbits".AsLocalizedKey(), true);
            }
            else
            {
                this.StartCoroutine(this.AddAndShowPrizes(new GachaPlayWinnings { gachaPrize = new GachaPrize { prizeKey = this.selectedMachine } }));
                // Any earlier listener is removed before adding, so one confirm runs one unlock.
                UISystems.Instance.clawMachinePanel.unlockButton.confirmPanel.actionButton.onClick.RemoveListener(this.UnlockMachine);
                // Removing before adding keeps a single UnlockMachine listener on the confirm
                // button, even after repeated requests.
                UISystems.Instance.clawMachinePanel.unlockButton.confirmPanel.actionButton.onClick.AddListener(this.UnlockMachine);
            }
        }
        else
        {
            GachaMachine machineToPlay;
            // The play path needs the machine to exist in Globals.Instance.clawMachines and the
            // user to afford it before PlayMachine runs.
            if (!Globals.Instance.clawMachines.TryGetValue(this.selectedMachine, out machineToPlay))
            {
                LogHelper.Error("Claw machine not found: {0}", this.selectedMachine);
                return;
            }

            // Check player bal
            if (this.CanPlayMachine(machineToPlay) == false)
            {
                return;
            }
            this.PlayMachine();
        }
    }

    private IEnumerator C_EnableGamepadNav(bool enable)
    {
        // Runs only for a gamepad control scheme or an active controller; for mouse users gamepad
        // pull mode is never switched on.
        if (OptionsPanelHandler.controlsAJ == ControlKeys.GAMEPAD_XBOX || OptionsPanelHandler.controlsAJ == ControlKeys.GAMEPAD_PLAYSTATION ||
            controllerPartner.ControllerActive == true)
        {
            this.gamepadPullFromMachine = enable;
            // When enabling, navigation is limited to the pull meter's grandparent; when
            // disabling, the whole panel becomes selectable again.
            yield return UISelectionTool.Instance.C_RefreshCurrentSelectables(enable == true ? this.pullMeter.parent.parent.gameObject : gameObject);
            if (enable == true)
            {
                // After two UI frames, focus goes to the machine object when it is selectable,
                // otherwise to the selectable closest to the origin.
                this.StartCoroutine(UIManager.Instance.IEnumWaitUIFrames(2, () =>
                {
                    var selectable = UISelectionTool.Instance.selectableChildren.FirstOrDefault(c => c.gameObject == this.machineObj) ??
                        UISelectionTool.Instance.FindClosestSelectable(Vector2.zero).FirstOrDefault();
                    if (selectable != null)
                    {
                        UISelectionTool.Instance.SelectSelectableGameObject(selectable);
                    }
                }));
            }
        }

        yield break;
    }

    /// <summary>
    /// Panel play states with fixed values; currentState holds one of them.
    /// </summary>
    [System.Serializable]
    public enum ClawMachineState
    {
        Idle = 0,
        Dropped = 1,
        PrizeClaimed = 2,
        CLAW = 3,
    }
}
