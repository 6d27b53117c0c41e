/*
 * Drives the full-screen transition overlays between game phases: emergency and body-report
 * banners, named, tie and tutorial ejections, the jail sequence, end-of-game spotlight screens for
 * the standard, task-farming and rabbit-statistics modes, and the return to the lobby. Most
 * screens are chosen by writing a hashed name into the Animator's integer "State" parameter, while
 * text, colours, sprites and sound loops are set directly on serialized UI references. LateUpdate
 * runs the per-frame parts: after a four-second timer gate it refreshes the voting overlays built
 * by GenerateOverlays, then steps the jail animation, the emergency flash and the ejected goose.
 * The timer and duration fields are shared by LateUpdate, the voting-panel fade and the jail
 * sequence, so a reset in one place restarts the others' clocks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VotingHandlers;
using Managers;
using Managers.GameManagers;
using Objects;
using Objects.PlayerRoles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Handlers.GameHandlers.TransitionHandlers
{
    /// <summary>
    /// Single scene instance reached through the Singleton base; other systems call its public
    /// screen methods, and the Animator on the same GameObject is what switches between the
    /// screens.
    /// </summary>
    public class TransitionScreen : Singleton<TransitionScreen>
    {
        /// <summary>
        /// Tells ReturnToLobbyTrigger why the lobby return happens; only DraftFailed makes it move
        /// players through the transition room in a networked game with more than one player.
        /// </summary>
        public enum EReturnToLobbyTrigger
        {
            GameEnded,
            DraftFailed
        }
        
        private const float FADE_ANIMATION_DURATION = 1f;
        
        [NonSerialized] public bool inTransition;
        [NonSerialized] public bool showingStinger;
        /// <summary>
        /// Records whether the last Emergency call was a sacrifice meeting; Emergency sets it
        /// together with the banner colour choice, and ReportBody leaves it unchanged.
        /// </summary>
        [NonSerialized] public bool isSacrifice;

        [SerializeField] 
        private Image gooseEmergencyBody;
        
        [SerializeField] 
        private Image gooseEmergencyFace;

        [SerializeField] 
        private Image emergencyFlash;

        [SerializeField] 
        private Image BGReportBannerAnimation;

        [SerializeField] 
        public Color BGReportBannerAnimationColor;
        
        /// <summary>
        /// Emergency picks this tint when its sacrifice flag is set and the report tint otherwise;
        /// ReportBody always uses the report tint.
        /// </summary>
        [SerializeField] 
        public Color BGSacrificeBannerAnimationColor;

        [SerializeField] 
        private TextMeshProUGUI text;

        [SerializeField] 
        private Image gooseReportBody;

        [SerializeField] 
        private Image deadGoose;

        [SerializeField] 
        private Image fullBGImage;

        /// <summary>
        /// CanvasGroup on fullBGImage, cached in Awake with alpha 0; InstantFadeOutWinScreen sets
        /// it to 1 to cover the screen at once.
        /// </summary>
        private CanvasGroup fullBGCanvasGroup;

        [SerializeField] 
        private Image winScreen;

        [SerializeField] 
        private GameObject jailScreen;
        
        /// <summary>
        /// Set by JailScreen and cleared by LateUpdate once the last jailed player is placed; while
        /// it is false, LateUpdate returns right after refreshing overlays.
        /// </summary>
        private bool hasJail;

        [SerializeField] 
        private GameObject ejectionScreen;

        [SerializeField] 
        private TextMeshProUGUI winText;

        [SerializeField] 
        private TextMeshProUGUI roleText;

        [SerializeField]
        private TextMeshProUGUI gameModeText;

        /// <summary>
        /// Prefix put in front of the game-mode description by PlayGoToJail.
        /// </summary>
        [SerializeField]
        private string gameModePrecursorText;

        [SerializeField] 
        private GameObject justMe;

        [SerializeField] 
        private GameObject ducks;

        [SerializeField] 
        private GameObject geese;

        [SerializeField] 
        private Image ejectedGoose;

        [SerializeField] 
        private Image ejectedGooseHat;

        [SerializeField] 
        private Image ejectedGooseClothes;

        [SerializeField] 
        private Image ejectedGooseEyes;

        [SerializeField] 
        private TextMeshProUGUI ejectionText;

        [SerializeField] 
        private GameObject ejectedGooseObject;

        [SerializeField] 
        private Transform[] transitionPlayersSpawnPositions;

        [SerializeField] 
        private GameObject transitionPlayerPrefab;

        [SerializeField] 
        private GameObject revealedPlayerPrefab;

        [SerializeField] 
        private GameObject outlineTransitionPlayerPrefab;

        [SerializeField] 
        private Transform transitionPlayersContainer;

        private readonly List<GameObject> currentTransitionPlayers = new List<GameObject>();

        [SerializeField] 
        private Transform revealedPlayersContainer;

        [SerializeField] 
        private GameObject currencyScreen;

        [SerializeField] 
        private GameObject eggPanelPrefab;

        [SerializeField] 
        private RippleEffect rippleEffect;

        [SerializeField] 
        private GlitchEffect glitchEffect;

        [SerializeField] 
        private Color emergencyColor;

        /// <summary>
        /// Target slots for jailed players: LateUpdate slides child targetJailPlayer + 1 of
        /// jailPlayerStartPos toward slot targetJailPlayer, so this array needs an entry for every
        /// index the jail counter reaches.
        /// </summary>
        [SerializeField] 
        private Transform[] jailPlayersSpawnPositions;

        /// <summary>
        /// Holder whose children are the jailed player figures; LateUpdate also swings this
        /// transform in from x -2000 to -960 on each step.
        /// </summary>
        [SerializeField] 
        private Transform jailPlayerStartPos;

        [SerializeField] 
        private TextMeshProUGUI jailText;

        [Header("Sound")]
        [SerializeField]
        private AudioSource audioSource;

        /// <summary>
        /// Clips played by index through PlayOneShot; indices 4, 12 and 13 are used directly and
        /// PlayTransitionSFX accepts any index, so the array must be long enough for each of them.
        /// </summary>
        [SerializeField] 
        private AudioClip[] sfxList;

        [Header("Ejection Strings")]
        [SerializeField] 
        private string[] ejectionStrings;

        /// <summary>
        /// Parallel to ejectionStrings: the ejection screens draw an index from 0 to
        /// ejectionStrings.Length - 1 but read the key from this array, so it needs at least as
        /// many entries.
        /// </summary>
        [SerializeField]
        private string[] ejectionTranslationKeys;

        [Header("Jail Strings")]
        [SerializeField]
        private string[] jailStrings;
        
        /// <summary>
        /// Same pairing for jail lines: the index range comes from jailStrings and the localization
        /// key from this array.
        /// </summary>
        [SerializeField]
        private string[] jailStringsTranslationKeys;

        /// <summary>
        /// Seconds between characters in PrintOutEjectionText when its custom delay is on; the
        /// tutorial ejection uses Constants.textPrintDelay instead.
        /// </summary>
        [SerializeField]
        private float textPrintDelay;

        /// <summary>
        /// CanvasGroup on emergencyFlash; LateUpdate raises its alpha while the animator State is 1
        /// and lowers it while State is 2.
        /// </summary>
        private CanvasGroup emergencyAlpha;

        /// <summary>
        /// Animator on this GameObject; its integer "State" parameter receives the hashed names
        /// below and its "Pause" bool backs IsPaused.
        /// </summary>
        private Animator transitionAnimator;

        private float animateGooseTimer;
        private float maxRot;
        /// <summary>
        /// Running total changed only by UpdateGooseRot, which adds the product of its two
        /// arguments.
        /// </summary>
        private float rotScore = 0f;

        [SerializeField]
        private Transform ejectionRock;

        [SerializeField] 
        private Image guardGooseBody;

        [SerializeField] 
        private Image guardGooseClothes;

        /// <summary>
        /// CheckGooseSprite indexes this with fixed values up to 13, so it needs at least 14
        /// entries.
        /// </summary>
        [SerializeField] 
        private Sprite[] guardGooseClothesSprites;

        [SerializeField] 
        private TextMeshProUGUI scoreText;

        /// <summary>
        /// Parallel to godHeadSprites; SetGod uses one index for both arrays.
        /// </summary>
        [SerializeField] 
        private Sprite[] godMouthSprites;

        [SerializeField] 
        private Sprite[] godHeadSprites;

        [SerializeField] 
        private Image godMouth;

        [SerializeField] 
        private Image godHead;

        [SerializeField] 
        private Transform insideMouthContainer;

        [SerializeField] 
        private Transform gooseStartingPos;

        public GameObject micAndDeafenButtons;

        public GameObject overlayParent;

        /// <summary>
        /// Instantiated by GenerateOverlays under overlayParent, one per eligible player.
        /// </summary>
        public TransitionOverlayHandler overlayPrefab;

        [Header("Task Farming")]
        [SerializeField]
        private Image winScreenTaskFarming;

        [SerializeField] 
        private Transform TaskFarmingPlayersParent;

        private readonly List<GameObject> currentTaskFarmingPlayers = new List<GameObject>();
        
        [SerializeField] 
        private GameObject transitionPlayerTaskFarmPrefab;
        
        /// <summary>
        /// Podium handlers filled in this order by the intro branch of TaskFarmingSpotLightScreen,
        /// each given a burst delay 0.25 later than the one before.
        /// </summary>
        [SerializeField] 
        private TransitionPlayerHandler FirstPlace;

        [SerializeField] 
        private TransitionPlayerHandler SecondPlace;

        [SerializeField] 
        private TransitionPlayerHandler ThirdPlace;

        [Header("Tastes Like Chicken")]
        [SerializeField]
        private Image winScreenTLC;

        /// <summary>
        /// Per-player rabbit statistics keyed by player ID; TLCSpotLightScreen fills it on the
        /// intro call and reads the local player's entry on the later call.
        /// </summary>
        public Dictionary<string, TLCPlayerData> tlcPlayerData;

        [SerializeField]
        private List<TransitionPlayerHandler> WinningTeamPlayers;

        [SerializeField]
        public TransitionPlayerHandler MostKills;

        [SerializeField]
        public TransitionPlayerHandler MostDowns;
        
        [SerializeField]
        public TransitionPlayerHandler MostRevives;

        [SerializeField]
        public TransitionPlayerHandler MostSaves;

        [SerializeField]
        public TransitionPlayerHandler MostDrags;

        /// <summary>
        /// While set, FadeIn does nothing; SetCaution also forwards the flag to the microphone
        /// handler.
        /// </summary>
        private bool isCaution;
        /// <summary>
        /// Shared clock: C_FadeVotingPanel fades over timer / duration, LateUpdate uses timer for
        /// its four-second gate and the jail steps, and each jail step picks a new random duration.
        /// </summary>
        private float timer;
        private float duration;
        /// <summary>
        /// Seconds since the jail sequence was armed; jail steps advance only after it passes 20,
        /// and the state-4 animation waits until it passes 12.
        /// </summary>
        private float jailStart;
        /// <summary>
        /// Index of the jailed player being moved; starts at 0, is incremented per step and set to
        /// -1 when a sequence ends.
        /// </summary>
        private int targetJailPlayer;
        /// <summary>
        /// Handle to the running voting-panel fade so FadeIn, FadeOut and FadeVotingPanel can stop
        /// it first; it keeps its value after the coroutine finishes on its own.
        /// </summary>
        private Coroutine fadeCoroutine;

        public const string DISABLE_SCREEN_FLASH = "disable screen flashing";

        /// <summary>
        /// Animator.StringToHash values written into the integer "State" parameter; Update compares
        /// the parameter against these hashes, so each screen state is identified by its hash.
        /// </summary>
        private static readonly int IdleS = Animator.StringToHash("Idle");
        private static readonly int FadeOutT = Animator.StringToHash("FadeOut");
        private static readonly int FadeInT = Animator.StringToHash("FadeIn");
        private static readonly int FadeOutEmergencyT = Animator.StringToHash("FadeOutEmergency");
        private static readonly int FadeOutReportBodyT = Animator.StringToHash("FadeOutReportBody");
        private static readonly int WinScreenT = Animator.StringToHash("WinScreen");
        private static readonly int EjectionScreenT = Animator.StringToHash("EjectionScreen");
        private static readonly int EjectNoOneScreenT = Animator.StringToHash("EjectNoOneScreen");
        private static readonly int BackToLobbyT = Animator.StringToHash("BackToLobby");
        private static readonly int GoToJailT = Animator.StringToHash("GoToJail");
        private static readonly int CrowHuntScreenT = Animator.StringToHash("CrowHuntScreen");
        private static readonly int TaskFarmingT = Animator.StringToHash("TaskFarmingScreen");
        private static readonly int TLCT = Animator.StringToHash("TLCScreen");
        
        private static readonly int GameStartedB = Animator.StringToHash("GameStarted");
        /// <summary>
        /// Bool parameter that SetPaused writes and IsPaused reads, so the animator itself holds
        /// the pause state.
        /// </summary>
        private static readonly int PauseB = Animator.StringToHash("Pause");

        /// <summary>
        /// Caches the animator and canvas groups and makes the flash and background invisible
        /// before any screen runs; base.Awake runs first so the Singleton base's setup precedes
        /// this class's.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            tlcPlayerData = new Dictionary<string, TLCPlayerData>();
            transitionAnimator = GetComponent<Animator>();
            // Color is a struct, so the image colour is copied, its alpha zeroed and the copy
            // assigned back; changing the copy alone would leave the image untouched.
            Color bgImagecolor = fullBGImage.color;
            emergencyAlpha = emergencyFlash.GetComponent<CanvasGroup>();
            emergencyAlpha.alpha = 0f;
            fullBGCanvasGroup = fullBGImage.GetComponent<CanvasGroup>();
            fullBGCanvasGroup.alpha = 0f;
            bgImagecolor.a = 0f;
            fullBGImage.color = bgImagecolor;
        }

        /// <summary>
        /// Swaps the god's mouth and head together; index must be valid for both sprite arrays or
        /// the access throws.
        /// </summary>
        public void SetGod(int index)
        {
            godMouth.sprite = godMouthSprites[index];
            godHead.sprite = godHeadSprites[index];
        }

        /// <summary>
        /// Clears the fade handle, turns the ripple off until a key combo or PlayRippleEffect
        /// starts one, and empties the role and game-mode labels so no stale text shows before a
        /// spotlight screen fills them.
        /// </summary>
        private void Start()
        {
            fadeCoroutine = null;

            rippleEffect.enabled = false;

            animateGooseTimer = 0;
            maxRot = 30;
            rotScore = 0;
            roleText.text = "";
            gameModeText.text = "";
        }

        private void Update()
        {
            // Holding right Shift and pressing 7 starts a ripple with argument 1000, where
            // PlayRippleEffect uses 2; the other combos need all three keys to go down in the same
            // frame, since GetKeyDown is true only on the press frame.
            if (Input.GetKey(KeyCode.RightShift) && Input.GetKeyDown(KeyCode.Alpha7))
            {
                rippleEffect.InitRipple(1000);
            }

            //"nerd emoji" key sequence to activate/deactivate ripple effect
            if (Input.GetKeyDown(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.LeftShift) &&
                Input.GetKeyDown(KeyCode.Alpha9))
                rippleEffect.enabled = !rippleEffect.enabled;

            //"womp womp" key sequence to play glitch effect
            if (Input.GetKeyDown(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.LeftShift) &&
                Input.GetKeyDown(KeyCode.Alpha0))
                PlayGlitchEffect();

            // Offline with no local role, any of the seven listed screen states is cut short: Play
            // at normalized time 1.0 jumps to the end of Idle and State is set back to the Idle
            // hash.
            if (!NetworkedManager.Instance.IsOnline 
                && !Managers.GameManagers.GameManager.Instance.HasLocalRole()
                && (transitionAnimator.GetInteger("State") == EjectNoOneScreenT
                || transitionAnimator.GetInteger("State") == EjectionScreenT
                || transitionAnimator.GetInteger("State") == WinScreenT
                || transitionAnimator.GetInteger("State") == BackToLobbyT
                || transitionAnimator.GetInteger("State") == GoToJailT
                || transitionAnimator.GetInteger("State") == TLCT
                || transitionAnimator.GetInteger("State") == TaskFarmingT))
            {
                transitionAnimator.Play("Idle", 0, 1.0f);
                transitionAnimator.SetInteger("State", IdleS);
            }
        }

        /// <summary>
        /// Tints the vote entries cast for the current body with emergencyColor, which Emergency
        /// derives from the caller's colour, so Emergency has to run first for the tint to match.
        /// </summary>
        private void ChangeImageColor()
        {
            // Votes filed under the no-one and skip keys are excluded first; the query then
            // flattens the remaining vote lists and keeps entries whose UID equals the current
            // body number.
            List<string> toKill = new List<string> { Vote.Noone, Vote.Skip };

            foreach (VotePrefabHandler voter in VotingHandler.Instance.allVotes
                         .Where(_ => !toKill.Contains(_.Key))
                         .SelectMany(vote => vote.Value)
                         .Where(_ => _.GetUID() == VotingHandler.Instance.GetBodyNumber()))
            {
                // Entries are filtered by their displayed name text: one more name is skipped in
                // the task-farming and true-lies intros, and the skip, no-one and crow placeholder
                // names are always left untinted.
                if ((Managers.GameManagers.GameManager.IsIntroTaskFarming() || Managers.GameManagers.GameManager.IsIntroTrueLies()) && voter.playerName.text == "Gary") continue;
                
                if (voter.playerName.text == "Skipped" ||
                    voter.playerName.text == "Noone")
                    continue;
                
                if (voter.playerName.text == "The Crows" ||
                    voter.playerName.text == "No Crows" ||
                    voter.playerName.text == "No Crow")
                    continue;

                voter.playerColorImage.color = emergencyColor;
                voter.swipeHit.color = emergencyColor;
            }
        }

        /// <summary>
        /// Sets the caution flag that blocks FadeIn and mirrors it on the microphone handler;
        /// ReturnToLobbyTrigger resets only the microphone side.
        /// </summary>
        public void SetCaution(bool status)
        {
            isCaution = status;
            MicrophoneHandler.Instance.SetCaution(status);
        }

        public bool IsCaution() => isCaution;

        /// <summary>
        /// Unlike FadeIn, this runs regardless of the caution flag.
        /// </summary>
        public void FadeOut()
        {
            if (fadeCoroutine is not null)
                StopFadeCoroutine();

            transitionAnimator.SetInteger("State", FadeOutT);
        }

        /// <summary>
        /// Returns with no change while caution is set, leaving the animator state and any running
        /// voting-panel fade as they were.
        /// </summary>
        public void FadeIn()
        {
            if (isCaution) return;

            if (fadeCoroutine is not null)
                StopFadeCoroutine();

            transitionAnimator.SetInteger("State", FadeInT);
        }

        /// <summary>
        /// Shows the full background at once instead of animating it: alpha 1 on the background
        /// group and the Idle state played from its end. Mic buttons stay as they are while paused,
        /// while the chat button is hidden either way.
        /// </summary>
        public void InstantFadeOutWinScreen()
        {
            if (!IsPaused()) micAndDeafenButtons.SetActive(false);
            ChatHandler.Instance.chatButton.SetActive(false);

            fullBGCanvasGroup.alpha = 1;
            transitionAnimator.Play("Idle", 0, 1.0f);
        }

        /// <summary>
        /// The animator's Pause bool is the only stored pause state. Pausing also closes an open
        /// chat and disables all connection buttons; unpausing only clears the bool and re-enables
        /// nothing.
        /// </summary>
        public void SetPaused(bool toggle)
        {
            transitionAnimator.SetBool(PauseB, toggle);

            if (toggle)
            {
                if (ChatHandler.Instance.isOpen) ChatHandler.Instance.CloseChat();
                ConnectionButtonsHandler.Instance.DisableAllButtons();
            }

        }

        public bool IsPaused() => transitionAnimator.GetBool(PauseB);


        /// <summary>
        /// Stops any earlier fade before starting a new one, so two coroutines never write the vote
        /// panel alpha at the same time.
        /// </summary>
        public void FadeVotingPanel(bool fadeIn)
        {
            if (fadeCoroutine is not null)
                StopFadeCoroutine();

            fadeCoroutine = StartCoroutine(C_FadeVotingPanel(fadeIn));
        }

        /// <summary>
        /// The callers in this class check fadeCoroutine for null before calling this.
        /// </summary>
        public void StopFadeCoroutine()
        {
            StopCoroutine(fadeCoroutine);
            fadeCoroutine = null;
        }

        /// <summary>
        /// Fades over duration seconds using the shared timer, which the loop advances and then
        /// resets to 0. Fade-in alpha is timer / duration, so 0.25 into a 0.5 duration gives 0.5;
        /// fade-out uses 1 minus that. If timer already meets duration the loop is skipped and the
        /// alpha snaps to its end value.
        /// </summary>
        private IEnumerator C_FadeVotingPanel(bool fadeIn)
        {
            if (fadeIn)
            {
                while (timer < duration)
                {
                    VotingHandler.Instance.transitionScreenVoteCanvasGroup.alpha = timer / duration;
                    timer += Time.deltaTime;
                    yield return null;
                }

                VotingHandler.Instance.transitionScreenVoteCanvasGroup.alpha = 1f;
                timer = 0f;
                yield break;
            }

            while (timer < duration)
            {
                VotingHandler.Instance.transitionScreenVoteCanvasGroup.alpha = 1 - timer / duration;
                timer += Time.deltaTime;
                yield return null;
            }


            // Fade-out only: the vote panel's transition-screen players are cleared before the
            // alpha is pinned at 0.
            VotingHandler.Instance.ClearTransitionScreenPlayers();

            VotingHandler.Instance.transitionScreenVoteCanvasGroup.alpha = 0f;
            timer = 0f;
        }

        private void MicButtons(bool status)
        {
            micAndDeafenButtons.SetActive(status);
        }

        /// <summary>
        /// Shows or hides the parent of every overlay instance; UpdateOverlayState hides it during
        /// the task-farming intro.
        /// </summary>
        private void Overlay(bool status)
        {
            overlayParent.SetActive(status);
        }

        /// <summary>
        /// Runs every frame from LateUpdate once the timer gate has passed, syncing each player's
        /// overlay with the alive flags in the current vote data; overlays come from
        /// VotingHandler.overlayDictionary as filled by GenerateOverlays.
        /// </summary>
        private void UpdateOverlayState()
        {
            VoteData voteData = VotingHandler.Instance.voteData;
            foreach (PlayableEntity player in Managers.GameManagers.GameManager.Instance.GetListPlayers())
            {
                // Spectators are skipped, and so is the crow impostor when its crow-kick level
                // metadata is missing; such players may have no overlay, so the missing-overlay
                // warning is suppressed for them.
                bool skip = player.Role.IsSpectator() ||
                            (voteData.crowImpostorId == player.Props.ID &&
                             voteData.IsCrowKickImpostorLevelMetadataMissing());

                if (!VotingHandler.Instance.overlayDictionary.TryGetValue(player.Props.ID, out TransitionOverlayHandler toh))
                {
                    if (!skip)
                    {
                        Debug.LogWarning(
                            $"Overlay for player: " + player.Props.Username + " ID: " + player.Props.ID + " not found!");
                    }

                    continue;
                }

                // Skipped players that do have an overlay get their indicator turned off and are
                // shown as not alive.
                if (skip)
                {
                    toh.SetVisualIndication(false);
                    toh.CallOnAliveChange(false);
                    continue;
                }
                
                //Inactive
                if (!player.Props.IsActive)
                    toh.DisableOverlay(); //Inactive player

                // Every image prop matching this player drives the overlay; with no match, the
                // alive state and crow indicator keep whatever they last showed.
                foreach (PlayerImageProp propDatum in voteData.playerImageProps
                             .Where(propDatum => propDatum.PlayerID == player.Props.ID))
                {
                    if (propDatum.IsAlive)
                    {
                        // The assignment inside the call writes the alive value onto the player's
                        // props and passes the same value on, so the vote data overrides the local
                        // alive flag every frame.
                        toh.CallOnAliveChange(player.Props.IsAlive = true);
                        toh.SetVisualIndication(true);   
                    }
                    else
                    {
                        toh.CallOnAliveChange(player.Props.IsAlive = false);
                        // A dead player's indicator shows only when the local player is also dead
                        // and crow-kick metadata is active for that player.
                        toh.SetVisualIndication(!player.Role.localPlayer.Props.IsAlive && 
                                                voteData.IsCrowKickMetadataActive(player.Props.ID));
                    }
                
                    toh.crowIndicator.color = 
                        voteData.IsCrowKickMetadataActive(player.Props.ID) ? Color.red : Color.white;
                }
                
                // In the true-lies intro the indicator is forced off after the props have been
                // applied.
                if (Managers.GameManagers.GameManager.IsIntroTrueLies())
                {
                    toh.SetVisualIndication(false);
                }
            }
            
            // Overlays are visible in every mode except the task-farming intro.
            Overlay(Managers.GameManagers.GameManager.IsIntroTaskFarming() is false);
        }

        /// <summary>
        /// Switches the HUD into meeting mode: hides mic, chat, writing tabs and bells, sets banner
        /// art and text for a normal or sacrifice meeting, picks a transition loop from the current
        /// map and, online, schedules a button-state command.
        /// </summary>
        public void Emergency(Color playerColor, bool sacrifice = false)
        {
            micAndDeafenButtons.SetActive(false);
            ChatHandler.Instance.chatButton.SetActive(false);
            WritingMinigameHandler.Instance.DisableTabs();
            Bell.DisableAll();

            //Sound
            AudioManager.Instance.PlayMusic("Heist");

            // Camera shake of 0.6 only when the hub camera is in the escape-rock section.
            if (HubManager.Instance.cameraController.currentSection == CameraController.ECameraSection.EscapeRock)
            {
                GCamera.Instance.SetShake(.6f);
            }
            
            //Changing Sprite
            gooseEmergencyBody.sprite = SkinPieceDictionaryHolder.Instance.GetEmergencyBodyById(Managers.GameManagers.GameManager.Instance.GetLocalPlayer().Props.BodyId);
            // Body and eye sprites come from the local player's cosmetic IDs, not from the caller;
            // only the body colour comes from playerColor.
            gooseEmergencyFace.sprite = SkinPieceDictionaryHolder.Instance.GetEyeById(Managers.GameManagers.GameManager.Instance.GetLocalPlayer().Props.EyesId);

            //Text/Colors
            text.text = sacrifice ? "Ducks, flying geese and pigeons have called a meeting!" : "Driven insane by the long hours and low pay, the geese are revolting and will be calling a meeting after each goose death, use your <b>abilities</b> to find them and eject them!";
            // Keeps the hue of playerColor but fixes saturation at 0.7 and value at 2, so light
            // and dark shades of one hue give the same emergencyColor; ChangeImageColor later
            // applies it to vote entries.
            Color.RGBToHSV(playerColor, out float h, out float s, out float v);
            s = .7f;
            v = 2f;
            emergencyColor = Color.HSVToRGB(h, s, v);
            gooseEmergencyBody.color = playerColor;
            isSacrifice = sacrifice;
            BGReportBannerAnimation.color = sacrifice ? BGSacrificeBannerAnimationColor : BGReportBannerAnimationColor;
            
            //Maps to Enable - Ship Only
            ShipClosetPreset.Instance.transform.SetParent(null);
            // SetParent(null) moves each ship preset to the scene root; with the default
            // worldPositionStays they keep their world placement.
            ShipAdminPreset.Instance.transform.SetParent(null);
            ShipVentPreset.Instance.transform.SetParent(null);
            ShipAdminPreset.Instance.transform.SetParent(null);
            ShipNavPreset.Instance.transform.SetParent(null);
            ShipGaragePreset.Instance.transform.SetParent(null);
            ShipO2Preset.Instance.transform.SetParent(null);

            //BGM
            if (SoundManager.Instance.IsCaps)
            {
                SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Caps);
            }
            else
            {
                // The caps flag takes priority over the map; maps outside the listed names, and
                // the intro and credit scenes, start no loop here.
                switch (SoundManager.Instance.CurrentMap)
                {
                    case "Map_T01_Bootcamp":
                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Ship);
                        break;
                    case "T_PartyScene_Restaurant":
                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Ship);
                        break;
                    case "T_FarmScene":
                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Farm);
                        break;
                    case "T_Intro":
                    case "CreditScene Animation":
                        break;
                }
            }

            // Closet and garage visuals are switched off for the meeting.
            MapController.Instance.toggleClosetVisual = false;
            MapController.Instance.toggleGarageVisual = false;
            
            // Online only: the local coroutine waits 3.8 seconds before calling
            // CmdButtonPossibleStates(false); offline nothing is scheduled.
            if (NetworkedManager.Instance.IsOnline)
            {
                StartCoroutine(C_HitButton());

                IEnumerator C_HitButton()
                {
                    yield return new WaitForSeconds(3.8f);

                    GameManager.Instance.CmdButtonPossibleStates(false);
                }
            }
        }

        /// <summary>
        /// Same HUD shutdown as Emergency but with calm music and the body-report fade state; the
        /// banner always gets the report colour and isSacrifice keeps its previous value.
        /// </summary>
        public void ReportBody(Color playerColor, Color deadPlayerColor)
        {
            micAndDeafenButtons.SetActive(false);
            ChatHandler.Instance.chatButton.SetActive(false);
            WritingMinigameHandler.Instance.DisableTabs();
            Bell.DisableAll();
            AudioManager.Instance.PlayMusic("Calm");

            transitionAnimator.SetInteger("State", FadeOutReportBodyT);

            deadGoose.color = deadPlayerColor;

            text.text = "A dark spirit, they can only be seen by other ghosts. They don’t have a body, " +
                        "but possess your fellow geese. They are all around you, blending into the flock. " +
                        "Gather the evidence and make sure the dark spirit doesn’t strike again!";
            gooseReportBody.color = playerColor;

            BGReportBannerAnimation.color = BGReportBannerAnimationColor;

            // Loop selection matches Emergency: caps first, then by map name.
            if (SoundManager.Instance.IsCaps)
            {
                SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Caps);
            }
            else
            {
                switch (SoundManager.Instance.CurrentMap)
                {
                    case "Map_T01_Bootcamp":
                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Ship);
                        break;
                    case "T_PartyScene_Restaurant":
                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Ship);
                        break;
                    case "T_FarmScene":
                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Farm);
                        break;
                    case "T_Intro":
                    case "CreditScene Animation":
                        break;
                }
            }

        }

        /// <summary>
        /// Does nothing at all in task-farming games; otherwise resolves the role object and
        /// delegates. The dictionary lookup throws if the type has no entry.
        /// </summary>
        public void SpotLightScreen(bool isIntro, RoleType spotlightRoleType, string[] awards, string winExtraData)
        {
            if (!Managers.GameManagers.GameManager.IsTaskFarming())
            {
                GGDRole role = GGDRoleDictionary.availableTypeRoles[spotlightRoleType];
                SpotLightScreen(isIntro, role, awards, winExtraData);
            }
        }
        
        /// <summary>
        /// Fills the win or intro banner for the spotlight role inside a coroutine and, on intro,
        /// sets the local player's good-luck text and jumps the animator to Idle; isDuck and
        /// justMeTransform are read synchronously before the coroutine starts.
        /// </summary>
        public void SpotLightScreen(bool isIntro, GGDRole spotlightRole, string[] awards, string winExtraData)
        {
            // isDuck comes from the winningPlayers entry of a GameManager component on this same
            // GameObject, indexed by byte.Parse of the prefab handler's userIndex text; a
            // non-numeric or out-of-range text throws here.
            bool isDuck = GetComponent<Managers.GameManagers.GameManager>().winningPlayers[byte.Parse(transitionPlayerPrefab
                .GetComponent<TransitionPlayerHandler>().userIndex.text)];

            TransitionPlayerHandler justMeTransform = justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>();

            StartCoroutine(C_GetRole());

            IEnumerator C_GetRole()
            {
                // Yields once per frame while the captured spotlightRole is null, before any text
                // is written.
                while (spotlightRole is null)
                {
                    yield return null;
                }
            
                // Opens an ally-request window for the spotlight player only when that ID is in
                // the crow-users list, the socials service exists, the player isn't already an
                // ally and the ally count isn't at its maximum.
                if (HubManager.Instance.playerSettingsContainer.addCrowsUserInfo.Contains(justMeTransform.id.text) 
                    && SocialsService.instance is not null
                    && !SocialsService.instance.IsAlreadyAnAlly(justMeTransform.id.text)
                    && !Managers.GameManagers.GameManager.Instance.IsRemainingAllyCountMax())
                {
                    ConfirmationWindow confirmationWindow = Instantiate(SocialsService.instance.confirmationWindowPrefab, HubManager.Instance.canvases)
                        .GetComponent<ConfirmationWindow>();
                    
                    confirmationWindow.SetRequestUser(justMeTransform.uids.text, justMeTransform.id.text, justMeTransform.friendInfo.text, justMeTransform.originPlayerHandlerType, 0);
                }

                // Each handled role sets the win text, an underlay colour derived from the role
                // colour with saturation 0.7 and value 2, a transition loop and the role name;
                // role types other than the four cases throw, which ends the coroutine before the
                // game-mode text is set.
                switch (spotlightRole.roleType)
                {
                    case RoleType.Impostor:
                        winText.text = (isDuck) ? "The ducks won!" : "The geese won!";
                        
                        Color.RGBToHSV(spotlightRole.roleColor, out float h, out float s, out float v);
                        s = .7f;
                        v = 2f;
                        
                        winText.color = spotlightRole.roleColor;
                        winText.fontMaterial.SetColor("_UnderlayColor", Color.HSVToRGB(h, s, v));

                        // Impostor and Miner use the DeathLoss loop, Crewmate the DeathLoser loop.
                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.DeathLoss);

                        roleText.text = spotlightRole.roleName;

                        // On intro the colours are replaced with fixed red tones and the role
                        // label becomes a loser label; each break leaves the switch, so only the
                        // first matching label is written.
                        if (isIntro)
                        {
                            winText.color = new Color(1, 0.2f, .26f);

                            winText.fontMaterial.SetColor("_UnderlayColor", new Color(.4f, 0, 0));

                            // One specific username gets the role name with a heart instead of the
                            // loser label.
                            if (User.MatchesUsername("FeaturedHost01"))
                            {
                                roleText.text = $"<b>{spotlightRole.roleName} <color=red>♥</color></b>";
                                roleText.color = new Color(0.8f, 0.6f, 0);
                                break;
                            }

                            // Random.Range with int arguments excludes the upper bound, so this
                            // branch is taken with odds of one in a million and shows a variant
                            // label.
                            if (Random.Range(0, 1000000) == 420)
                            {
                                roleText.text = "<b>L<flip>O</flip>SER";
                                roleText.color = new Color(0.8f, 0.6f, 0);
                                break;
                            }

                            roleText.text = "<b>LOSER";
                            roleText.color = new Color(0.8f, 0.6f, 0);

                            break;
                        }

                        // Outside the intro the loser styling applies only when the winning player
                        // is the local player; otherwise the plain role name and role-derived
                        // colours remain.
                        if (Managers.GameManagers.GameManager.Instance.IsWinningPlayerLocalPlayer())
                        {
                            winText.color = new Color(1, 0.686f, 0f);

                            winText.fontMaterial.SetColor("_UnderlayColor", new Color(.7176471f, 0.3372549f, 0));

                            if (User.MatchesUsername("FeaturedHost01"))
                            {
                                roleText.text = $"<b>{spotlightRole.roleName} <color=red>♥</color></b>";
                                roleText.color = new Color(0.8f, 0.6f, 0);
                                break;
                            }

                            if (Random.Range(0, 1000000) == 420)
                            {
                                roleText.text = "<b>L<flip>O</flip>SER";
                                roleText.color = new Color(0.8f, 0.6f, 0);
                                break;
                            }

                            roleText.text = "<b>LOSER";
                            roleText.color = new Color(0.8f, 0.6f, 0);
                        }

                        break;
                    case RoleType.Crewmate:
                    {
                        winText.text = isDuck ? "The ducks won!" : "The geese won!";

                        Color.RGBToHSV(spotlightRole.roleColor, out float h2, out float s2, out float v2);
                        s2 = .7f;
                        v2 = 2f;

                        winText.color = spotlightRole.roleColor;
                        winText.fontMaterial.SetColor("_UnderlayColor", Color.HSVToRGB(h2, s2, v2));

                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.DeathLoser);

                        roleText.text = spotlightRole.roleName;

                        // Crewmate intro styling uses greens; the label is RANKUP! when the
                        // spotlight handler's uid is the local player's and its previousRank is
                        // below the highest rank reached, otherwise WINNER.
                        if (isIntro)
                        {
                            winText.color = new Color(.70196f, 1, .12549f);
                            winText.fontMaterial.SetColor("_UnderlayColor", new Color(.30980f, .40784f, 0));
                            if (User.MatchesUsername("FeaturedHost01"))
                            {
                                roleText.text = $"<b>{spotlightRole.roleName} <color=red>♥</color></b>";
                                roleText.color = new Color(0f, 1f, 0.2980392f);
                                break;
                            }

                            // Example: previousRank 3 with highestRankAchieved 4 for the local
                            // player gives RANKUP!; equal ranks, or another player's uid, give
                            // WINNER.
                            roleText.text = justMe.transform.GetChild(0)
                                                .GetComponent<TransitionPlayerHandler>().uids.text == SocialMenuManager.Instance.GetLocalPlayerUID()
                                            && justMe.transform.GetChild(0)
                                                .GetComponent<TransitionPlayerHandler>().previousRank <
                                            PlayerData.Instance.highestRankAchieved
                                ? "RANKUP!"
                                : "WINNER";
                            roleText.color = new Color(0f, 1f, .49803f);

                            break;
                        }

                        if (Managers.GameManagers.GameManager.Instance.IsWinningPlayerLocalPlayer())
                        {
                            winText.color = new Color(.70196f, 1, .12549f);

                            winText.fontMaterial.SetColor("_UnderlayColor", new Color(.30980f, .40784f, 0));
                            if (User.MatchesUsername("FeaturedHost01"))
                            {
                                roleText.text = $"<b>{spotlightRole.roleName} <color=red>♥</color></b>";
                                roleText.color = new Color(0f, 1f, 0.2980392f);
                                break;
                            }

                            roleText.text = justMe.transform.GetChild(0)
                                                .GetComponent<TransitionPlayerHandler>().uids.text == SocialMenuManager.Instance.GetLocalPlayerUID()
                                            && justMe.transform.GetChild(0)
                                                .GetComponent<TransitionPlayerHandler>().previousRank <
                                            PlayerData.Instance.highestRankAchieved
                                ? "RANKUP!"
                                : "WINNER";
                            roleText.color = new Color(0f, 1f, .49803f);
                        }

                        break;
                    }
                    case RoleType.Miner:
                    {
                        winText.text = isDuck ? "The ducks won!" : "The geese won!";

                        Color.RGBToHSV(spotlightRole.roleColor, out float h3, out float s3, out float v3);
                        s3 = .7f;
                        v3 = 2f;

                        winText.color = spotlightRole.roleColor;
                        winText.fontMaterial.SetColor("_UnderlayColor", Color.HSVToRGB(h3, s3, v3));

                        SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.DeathLoss);

                        roleText.text = spotlightRole.roleName;

                        // Miner intro uses yellow tones with the same username, one-in-a-million
                        // and loser labels as the Impostor case.
                        if (isIntro)
                        {
                            winText.color = new Color(1, 0.874f, .30980f);

                            winText.fontMaterial.SetColor("_UnderlayColor", new Color(.647f, .345f, 0));

                            if (User.MatchesUsername("FeaturedHost01"))
                            {
                                roleText.text = $"<b>{spotlightRole.roleName} <color=red>♥</color></b>";
                                roleText.color = new Color(0.8f, 0.6f, 0);
                                break;
                            }

                            if (Random.Range(0, 1000000) == 420)
                            {
                                roleText.text = "<b>L<flip>O</flip>SER";
                                roleText.color = new Color(0.8f, 0.6f, 0);
                                break;
                            }

                            roleText.text = "<b>LOSER";
                            roleText.color = new Color(0.8f, 0.6f, 0);

                            break;
                        }

                        if (Managers.GameManagers.GameManager.Instance.IsWinningPlayerLocalPlayer())
                        {
                            winText.color = new Color(1, 0.874f, .30980f);

                            winText.fontMaterial.SetColor("_UnderlayColor", new Color(.647f, .345f, 0));

                            if (User.MatchesUsername("FeaturedHost01"))
                            {
                                roleText.text = $"<b>{spotlightRole.roleName} <color=red>♥</color></b>";
                                roleText.color = new Color(0.8f, 0.6f, 0);
                                break;
                            }

                            if (Random.Range(0, 1000000) == 420)
                            {
                                roleText.text = "<b>L<flip>O</flip>SER";
                                roleText.color = new Color(0.8f, 0.6f, 0);
                                break;
                            }

                            roleText.text = "<b>LOSER";
                            roleText.color = new Color(0.8f, 0.6f, 0);
                        }

                        break;
                    }
                    // SillyGoose writes no banner text here, so winText and roleText keep whatever
                    // the previous screen left in them.
                    case RoleType.SillyGoose:
                        break;
                    default:
                        throw new ArgumentException();
                }

                // The game-mode description is written after the role switch; the intro block
                // below clears it again.
                gameModeText.text = EnumExtension.GetDescription(GameManager.Instance.gameModeType);

                if (isIntro)
                {
                    // Intro text follows the local player's role, not the spotlight role: a random
                    // complaint line and that role's colour from RoleWRendCollection.
                    RoleType localPlayerRoleType = Managers.GameManagers.GameManager.Instance.GetLocalPlayer().Role.roleType;
                    // Random.Range(0, Count) picks an index from 0 to Count - 1; an empty
                    // complaint list would make index 0 invalid and throw.
                    string desc = RoleWRendCollection.RoleComplaints[localPlayerRoleType][UnityEngine.Random.Range(0, 
                        RoleWRendCollection.RoleComplaints[localPlayerRoleType].Count)];
                    // roleColor is only meaningful when the HTML string parses.
                    ColorUtility.TryParseHtmlString(RoleWRendCollection.RoleRoleColor[localPlayerRoleType], out Color roleColor);

                    // Crewmate, Miner, SillyGoose and Bulldog get the green banner and every other
                    // role the red one; both branches write GOOD LUCK!, the complaint line and an
                    // empty game-mode label.
                    if (Managers.GameManagers.GameManager.Instance.GetLocalPlayer().Role.roleType is RoleType.Crewmate or RoleType.Miner or RoleType.SillyGoose or RoleType.Bulldog)
                    {
                        //127, 219, 31
                        if (ColorUtility.TryParseHtmlString("#7FDB1F", out Color roleNameColor))
                            winText.color = roleNameColor;

                        if (ColorUtility.TryParseHtmlString("#26370B", out Color roleNameColorShadow))
                            winText.fontMaterial.SetColor("_UnderlayColor", roleNameColorShadow);
                        
                        if (Managers.GameManagers.GameManager.Instance.IsWinningPlayerLocalPlayer())
                        {
                            winText.text = "GOOD LUCK!";
                            roleText.text = desc;
                            gameModeText.text = "";
                                
                            roleText.color = roleColor;
                        }
                        else
                        {
                            winText.text = "GOOD LUCK!";
                            roleText.text = desc;
                            gameModeText.text = "";
                            roleText.color = roleColor;
                        }
                    }
                    else
                    {
                        if (ColorUtility.TryParseHtmlString("#FF3343", out Color roleNameColor))
                            winText.color = roleNameColor;

                        if (ColorUtility.TryParseHtmlString("#680107", out Color roleNameColorShadow))
                            winText.fontMaterial.SetColor("_UnderlayColor", roleNameColorShadow);
                        
                        if (Managers.GameManagers.GameManager.Instance.IsWinningPlayerLocalPlayer())
                        {
                            winText.text = "GOOD LUCK!";
                            roleText.text = desc;
                            gameModeText.text = "";
                            
                            roleText.color = roleColor;
                        }
                        else
                        {
                            winText.text = "GOOD LUCK!";
                            roleText.text = desc;
                            gameModeText.text = "";
                            
                            roleText.color = roleColor;
                        }
                    }

                    // Semi-transparent game-mode label; it is empty at this point but keeps this
                    // alpha for later text.
                    gameModeText.alpha = 0.8f;

                    // An impostor local player with at least Constants.FMINGROUPSIZEMIN friends
                    // gets the Idle_If_Friends clip, everyone else plain Idle; both start at
                    // normalized time 1, the clip's end, before State is set to the Idle hash.
                    if (RoleClassManager.Instance.localPlayerRole.roleType is RoleType.Impostor && SocialsService.instance.socData.fraData.friendsInfo.Count >= Constants.FMINGROUPSIZEMIN)
                        transitionAnimator.Play("Idle_If_Friends", 0, 1.0f);
                    else
                        transitionAnimator.Play("Idle", 0, 1.0f);
                    transitionAnimator.SetInteger("State", IdleS);
                    
                    // With screen flashing disabled in the accessibility settings, the
                    // flash-disable effect is applied to the local player's handler.
                    if (AccessibilitySettings.IsEnabled(AccessibilityOptions.DisableScreenFlashing))
                        EffectDatabase.Instance.effectDictionary[AccessibilityOptions.DisableFlashKey.ToString()].DoEffect(Managers.GameManagers.GameManager.Instance.GetLocalPlayer().Scripts.PlayerHandler, true, MessageEffect.EventEffectCall.ACCESSIBILITY_OPTION_DISABLE_FLASH);
                    
                    // During a recap the replay background is hidden and the coroutine ends before
                    // the hub cameras are adjusted.
                    if (ReplayGameManager.Instance.inRecap)
                    {
                        ReplayUIHandler.Instance.fullBGImage.alpha = 0;
                        yield break;
                    }
                    
                    HubHandler.Instance.AdjustHeadAndTailCamerasOnIntro();
                    
                    yield break;
                }
                
                // Non-intro path: a recap hides the replay background and stops; a live game hides
                // the crow screen effect under the win screen, searching inactive children too.
                if (ReplayGameManager.Instance.inRecap)
                {
                    ReplayUIHandler.Instance.fullBGImage.alpha = 0;
                    yield break;
                }
                
                winScreen.GetComponentInChildren<CrowScreenEffect>(true).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// True only for a Miner win by the local user who has completed a daily quest whose ID
        /// equals rabbitAward; the &amp;&amp; chain short-circuits, so the quest list is read only
        /// after both earlier checks pass.
        /// </summary>
        public static bool SpecialRabbitWinConditions(RoleType winningRole, string userId, string rabbitAward) => 
            winningRole == RoleType.Miner 
            && userId == HubManager.LocalPlayerSettings.UserId 
            && DailyQuestManager.Instance._localPlayerCompletedQuests.Select(x => x.questID).Contains(rabbitAward);

        /// <summary>
        /// Shows a named ejection: closes voting, hides the HUD, builds a verdict phrase from the
        /// role and hidden flag, and types out a localized line formatted with the name and phrase.
        /// Bootcamp uses its own four keys; other maps pick from the serialized key array.
        /// </summary>
        public void EjectionScreen(Color playerColor, string hatId, string clothesId, string eyesId, string playerName, GGDRole playerRole, bool isHidden, string playerID, bool facingRight)
        {
            VotingHandler.Instance.CloseVotingPanel();
            micAndDeafenButtons.SetActive(false);
            ChatHandler.Instance.chatButton.SetActive(false);
            WritingMinigameHandler.Instance.DisableTabs();
            Bell.DisableAll();
            AudioManager.Instance.StopMusic();

            // An empty player ID counts as hidden, which turns the phrase into its negated form
            // and turns off the unlockable swap.
            isHidden = isHidden || playerID == string.Empty;
            string descriptor = "";

            // Only Crewmate, Miner, SillyGoose and Impostor get a phrase; any other role formats
            // the line with an empty descriptor.
            switch (playerRole.roleType)
            {
                case RoleType.Crewmate:
                case RoleType.Miner:
                case RoleType.SillyGoose:
                    descriptor = (isHidden) ? "WAS NOT A GOOSE!" : "WAS A GOOSE!";
                    break;
                case RoleType.Impostor:
                    descriptor = (isHidden) ? "WAS NOT THE DARK SPIRIT!" : "WAS THE DARK SPIRIT!";
                    break;
            }

            // Unlockable sprites are swapped only when the local in-game flag is set and the
            // ejection isn't hidden.
            bool switchUnlockables = PlayerData.Instance.localPlayerData.inGameData.bLikeYouHaveACrushIDoubt && !isHidden;

            // Online, the kicked player's cosmetic IDs are stored on the handler and then sent
            // with CmdSetCosmetics.
            if (NetworkedManager.Instance.IsOnline)
            {
                TransitionPlayerHandler.SetCosmeticIds(TransitionPlayerHandler.ECosmeticRoles.KickedPlayer, clothesId, hatId, eyesId, facingRight);
                GameManager.Instance.CmdSetCosmetics();
            }

            // The name colour defaults to the red pair and switches to the green pair for
            // goose-side roles; TryParseHtmlString needs the leading '#', hence the concatenation.
            ColorUtility.TryParseHtmlString("#" + "FF3343", out Color nameColor);
            ColorUtility.TryParseHtmlString("#" + "680107", out Color nameColorShadow);

            if (playerRole.roleType is RoleType.Crewmate or RoleType.Miner or RoleType.SillyGoose)
            {
                ColorUtility.TryParseHtmlString("#" + "7FDB1F", out nameColor);
                
                ColorUtility.TryParseHtmlString("#" + "26370B", out nameColorShadow);
            }
            
            // Sprite factories are looked up now from the local player's hat and clothes indices,
            // and a missing key throws here; the coroutine assigns the sprites one frame later.
            if (switchUnlockables)
            {
                Sprite hatSprite = UnlockablesManager.Instance.unlockableColorDictionary[SkinPieceDictionaryHolder.Instance.GetHatIdByIndex(
                    PlayerData.Instance.localPlayerData.cosmeticsData.hat)]();

                Sprite clothesSprite = UnlockablesManager.Instance.unlockableColorDictionary[SkinPieceDictionaryHolder.Instance.GetClothesIdByIndex(PlayerData.Instance.localPlayerData.cosmeticsData.clothes)]();
                
                Sprite cosmeticSprite = UnlockablesManager.Instance.unlockableColorDictionary["Cosmetic_Cosmetic"]();
                
                StartCoroutine(C_Switching());

                IEnumerator C_Switching()
                {
                    yield return null;
                    
                    ejectedGooseHat.sprite = hatSprite;

                    ejectedGooseClothes.sprite = clothesSprite;

                    guardGooseClothes.sprite = cosmeticSprite;
                }
            }
            
            gameModeText.color = nameColor;
            // Ejections always use the caps loop here, with the swap flag passed along.
            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Caps, switchUnlockables);

            // Bootcamp: Random.Range(1, 5) yields 1 to 4, so one of four Caps_Eject_Bootcamp keys
            // is localized and formatted with {0} as the name and {1} as the phrase; the method
            // returns before the generic path.
            if (SoundManager.Instance.CurrentMap == "Map_T01_Bootcamp")
            {
                transitionAnimator.SetInteger("State", EjectionScreenT);
                ejectionScreen.GetComponent<Animator>().SetInteger("State", EjectionScreenT);

                StartCoroutine(PrintOutEjectionText(string.Format(Localization.GetLocalizationString("Caps_Eject_Bootcamp" + UnityEngine.Random.Range(1, 5)), playerName, descriptor)));

                audioSource.PlayOneShot(sfxList[4]);

                // The goose controller is pointed at the ejection rock and given the hub's facing;
                // LateUpdate's state-3 block then eases the ejected goose toward the origin.
                ejectedGooseObject.GetComponent<GooseHATController>().rockParent = ejectionRock;
                ejectedGooseObject.GetComponent<GooseHATController>().facingRight = HubManager.Instance.facingRight;

                return;
            }

            transitionAnimator.SetInteger("State", EjectionScreenT);
            ejectionScreen.GetComponent<Animator>().SetInteger("State", EjectionScreenT);
            // With BlockRandomized set the index is random; otherwise GetJellyBeanValue(0, Length
            // - 1) chooses it. Either way the range comes from ejectionStrings and the key from
            // ejectionTranslationKeys.
            StartCoroutine(PrintOutEjectionText(GameManager.Instance.hostGameSettingsData.BlockRandomized ?
                string.Format(Localization.GetLocalizationString(ejectionTranslationKeys[UnityEngine.Random.Range(0, ejectionStrings.Length)]), playerName, descriptor)
                : string.Format(Localization.GetLocalizationString(ejectionTranslationKeys[Managers.GameManagers.GameManager.Instance.GetJellyBeanValue(0, ejectionStrings.Length - 1)]), playerName, descriptor)));
            audioSource.PlayOneShot(sfxList[4]);

            ejectedGooseObject.GetComponent<GooseHATController>().rockParent = ejectionRock;
            ejectedGooseObject.GetComponent<GooseHATController>().facingRight = HubManager.Instance.facingRight;
        }

        /// <summary>
        /// Tie or unnamed ejection: both branches shut down the HUD; a tie shows the no-one screen
        /// with a jail line, otherwise the ejection screen with a line that is localized but not
        /// formatted, so any placeholders stay as written.
        /// </summary>
        public void EjectionScreen(bool isTie, bool assassin = false)
        {
            if (isTie)
            {
                VotingHandler.Instance.CloseVotingPanel();
                micAndDeafenButtons.SetActive(false);
                ChatHandler.Instance.chatButton.SetActive(false);
                WritingMinigameHandler.Instance.DisableTabs();
                Bell.DisableAll();
                AudioManager.Instance.StopMusic();

                transitionAnimator.SetInteger("State", EjectNoOneScreenT);
                ejectionScreen.GetComponent<Animator>().SetInteger("State", EjectNoOneScreenT);

                
                // With BlockRandomized off the jail line is picked at random; with it on,
                // GetJellyBeanValue(0, Length - 1) picks it.
                StartCoroutine(PrintOutEjectionText(!GameManager.Instance.hostGameSettingsData.BlockRandomized ?
                    Localization.GetLocalizationString(jailStringsTranslationKeys[UnityEngine.Random.Range(0, jailStrings.Length)])
                    : Localization.GetLocalizationString(jailStringsTranslationKeys[Managers.GameManagers.GameManager.Instance.GetJellyBeanValue(0, jailStrings.Length - 1)])));
            }
            else
            {
                VotingHandler.Instance.CloseVotingPanel();
                micAndDeafenButtons.SetActive(false);
                ChatHandler.Instance.chatButton.SetActive(false);
                WritingMinigameHandler.Instance.DisableTabs();
                Bell.DisableAll();
                AudioManager.Instance.StopMusic();

                transitionAnimator.SetInteger("State", EjectionScreenT);
                // With assassin set, the ejection screen's own animator gets the literal 6 while
                // the main animator still gets the ejection hash.
                ejectionScreen.GetComponent<Animator>().SetInteger("State", assassin ? 6 : EjectionScreenT);
                
                StartCoroutine(PrintOutEjectionText(Localization.GetLocalizationString(
                    ejectionTranslationKeys[UnityEngine.Random.Range(0, ejectionStrings.Length)])));

            }
        }

        /// <summary>
        /// Setting hasJail arms the LateUpdate jail sequence, which counts jailStart to 20 and then
        /// walks jailed players in one by one.
        /// </summary>
        public void JailScreen(string[] playerIds)
        {
            transitionAnimator.SetInteger("State", GoToJailT);

            
            StartCoroutine(PrintOutEjectionText(
                Localization.GetLocalizationString(jailStringsTranslationKeys[UnityEngine.Random.Range(0, jailStrings.Length)])));

            hasJail = true;

            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Caps);
        }

        /// <summary>
        /// Tutorial ejection: the caller supplies the sprites and the finished text, which is typed
        /// with Constants.textPrintDelay; the swap flag depends only on the in-game flag and
        /// isHidden.
        /// </summary>
        public void EjectionScreenTutorial(Color playerColor, Sprite hatSprite, Sprite clothesSprite, string playerName, string ejectionText, bool isHidden)
        {
            VotingHandler.Instance.CloseVotingPanel();
            micAndDeafenButtons.SetActive(false);
            ChatHandler.Instance.chatButton.SetActive(false);
            WritingMinigameHandler.Instance.DisableTabs();
            Bell.DisableAll();
            AudioManager.Instance.StopMusic();

            bool defaultUnlockables = true;

            bool switchUnlockables = PlayerData.Instance.localPlayerData.inGameData.bLikeYouHaveACrushIDoubt && defaultUnlockables && !isHidden;

            if (switchUnlockables)
            {
                StartCoroutine(C_Switching());

                IEnumerator C_Switching()
                {

                    // yield return 0 waits one frame just as yield return null does, so the
                    // swapped sprites land on the next frame.
                    yield return 0;
                    
                    ejectedGooseHat.sprite = hatSprite;
                    
                    ejectedGooseClothes.sprite = clothesSprite;
                    
                    guardGooseClothes.sprite = UnlockablesManager.Instance.unlockableColorDictionary["Cosmetic_Cosmetic"]();
                }

            }

            ColorUtility.TryParseHtmlString("#" + "FF3343", out Color nameColor);
            ColorUtility.TryParseHtmlString("#" + "680107", out Color nameColorShadow);

            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Caps, switchUnlockables);
            transitionAnimator.SetInteger("State", EjectionScreenT);
            ejectionScreen.GetComponent<Animator>().SetInteger("State", EjectionScreenT);


            
            StartCoroutine(PrintOutEjectionText(ejectionText, null, false));
            audioSource.PlayOneShot(sfxList[4]);
        }

        /// <summary>
        /// Types text after a 0.75 second pause, one more character per step: for "ABC" it shows
        /// "", "A" and "AB" with a delay after each, then the full string, taking 0.75 plus Length
        /// times the delay. A null target falls back to the ejectionText field.
        /// </summary>
        private IEnumerator PrintOutEjectionText(string textToPrint, TextMeshProUGUI textObj = null, bool useCustomDelay = true)
        {
            yield return new WaitForSeconds(.75f);
            
            if (textObj == null) textObj = ejectionText;

            for (int i = 0; i < textToPrint.Length; i++)
            {
                // The range textToPrint[..i] excludes index i, so the loop never shows the whole
                // string; the assignment after the loop does.
                textObj.text = textToPrint[..i];
                yield return new WaitForSeconds((useCustomDelay) ? textPrintDelay : Constants.textPrintDelay);
            }
            
            textObj.text = textToPrint;
        }

        public void CallMeetingEndAfterTransition()
        {
        }

        /// <summary>
        /// Resets ClosetIndex to 0 on each closet and garage preset animator, then refreshes access
        /// cards that have at least one sending gate.
        /// </summary>
        public void PlayDoorOpenSound()
        {
            MapController.Instance.localGeeseObjects
                .Where(_ => _.IsClosetPreset || _.IsGaragePreset)
                .Select(_ => _.animator).ToList().ForEach(_ => _.SetInteger("ClosetIndex", 0));

            // Hack for allowing previously active access cards to be visible
            PropController.Instance.props.Where(_ => _.type == PropType.AccessCard && _.sendingGates.Count > 0).ToList().ForEach(_ =>
            {
                // Hidden locally first, then the command requests visibility again.
                _.SetVisible(false);
                _.CmdSetVisible(true);
            });
        }

        /// <summary>
        /// Shows the currency screen now and adds the reward panel half a second later through the
        /// coroutine.
        /// </summary>
        public void InstantiateEggScreen()
        {
            currencyScreen.SetActive(true);
            StartCoroutine(InstantiateEggAfterDelay(.5f));
        }

        private IEnumerator InstantiateEggAfterDelay(float time)
        {
            yield return new WaitForSeconds(time);

            GameObject bg = Instantiate(eggPanelPrefab, currencyScreen.transform);

            // Amounts show as "+N" only when positive, so meatToAdd 3 gives "+3" and 0 gives an
            // empty string; rank and XP gains are passed through unchanged.
            bg.GetComponent<EggPanelHandler>()
                .SetMenu(PlayerData.Instance.localPlayerData.inGameData.meatToAdd > 0 ? $"+{PlayerData.Instance.localPlayerData.inGameData.meatToAdd}" : "", 1, PlayerData.Instance.localPlayerData.inGameData.eggsToAdd > 0 ? $"+{PlayerData.Instance.localPlayerData.inGameData.eggsToAdd}" : "", 1, false, PlayerData.Instance.localPlayerData.inGameData.rankToAdd, PlayerData.Instance.localPlayerData.inGameData.xpToAdd);

            // Each panel destroys itself 4 seconds after creation, so repeated calls create
            // separate panels that expire on their own.
            Destroy(bg, 4f);
        }
        
        /// <summary>
        /// Sends the UI back to the lobby state. In-game data is reset before the recap check, so
        /// recaps clear it too, while network events and player moves happen only outside recaps.
        /// </summary>
        public void ReturnToLobbyTrigger(EReturnToLobbyTrigger returnToLobbyTrigger = EReturnToLobbyTrigger.GameEnded)
        {
            // A non-empty Constants.FORCEWIN makes the method award eggs with that reason and
            // return, skipping every step below, the animator change included.
            if (!string.IsNullOrEmpty(Constants.FORCEWIN))
            {
                PlayerData.Instance.GainEggs("caught cheating!");
                return;
            }
            
            //Set the Mic to Disabled/Default Transitional State.
            MicrophoneHandler.Instance.SetVolume(1f);
            MicrophoneHandler.Instance.SetCaution(false);
            
            //Disable all the Entrances at start. Again.
            ConnectionButtonsHandler.Instance.DisableAllButtons();

            AudioManager.Instance.PlayMusic("Lodge");

            // BackToLobby is written to the animator before the in-game data is reset.
            transitionAnimator.SetInteger("State", BackToLobbyT);
            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.Ship);

            if (PlayerData.Instance.localPlayerData.inGameData is not null)
                PlayerData.Instance.localPlayerData.inGameData.Reset();

            if (ReplayGameManager.Instance.inRecap)
                return;
            
            // Online, server-side loss information and lists are reset on each non-recap return,
            // whatever the player count.
            if (NetworkedManager.Instance.IsOnline)
            {
                RPCs.RPCHandler.Instance.FireOnManagerLossInformationEvent(string.Empty);
                RPCs.RPCHandler.Instance.FireResetServerLists();
            }

            //If the game is networked, run this code for the host to return everyone to the Lobby.
            if (NetworkedManager.Instance.IsOnline && Managers.GameManagers.GameManager.Instance.GetListPlayers().Count > 1)
            {
                // Message used for the RPC move; its UID differs from the one sent to
                // MovePlayersToSectionServer. A GameEnded trigger does nothing further in this
                // branch.
                var t = new MessageToClientAfterTransition
                {
                    gridObjectIndex = 0,
                    baseSpeed = 1200,
                    speedMultiple = 64.286f,
                    UID = "KILL_SELF"
                };

                // Only a failed draft moves everyone to the transition room and then to the
                // position described by the message above.
                if (returnToLobbyTrigger == EReturnToLobbyTrigger.DraftFailed)
                {
                    ModuleManager.instance.MovePlayersToSectionServer(GCamera.HubSectionType.TransitionRoom, new MessageToClientAfterTransition()
                    {
                        gridObjectIndex = 0,
                        baseSpeed = 1200,
                        speedMultiple = 64.286f,
                        UID = "EXIT_TRANSITION_SCREEN"
                    });
                    ModuleManager.instance.RpcMovePlayersToPosition(t.gridObjectIndex, t.baseSpeed, t.speedMultiple, t.UID);
                }
            }
            else
            {
                // Offline or single-player games reset the level UI only on the first return,
                // guarded by hasPlayed.
                if (!HubManager.Instance.hasPlayed)
                {
                    SendToAllLevelUI.Instance.ResetInfo();
                    HubManager.Instance.hasPlayed = true;
                }
            }
        }

        public void PlayUnderWaterAmbient()
        {
            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.UnderWater);
            
        }

        /// <summary>
        /// These themed methods each set a fixed banner pair on winText and roleText and start the
        /// matching transition loop; none of them changes the animator state.
        /// </summary>
        public void PlaySplashDeathSFX()
        {
            winText.text = "SPLASH DAMAGE!";
            roleText.text = "Drowned";
            
            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.SplashDeath);
        }

        public void PlayFireBurning()
        {
            winText.text = "BURNING BUT WINNING!";
            roleText.text = "RIP";
            
            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.FireBurning);
        }

        public void PlayDesertTransition()
        {
            winText.text = "SANDY GOOSE!!!";
            roleText.text = "Easy Rider";

            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.DesertThemeAmbience);

        }

        public void PlayEagletonTransitionDeath()
        {
            winText.text = "RIP SMALL TOWN!";
            roleText.text = "Crusty";

            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.EagletonThemeAmbience);
        }

        public void PlayEagletonTransition()
        {
            winText.text = "RESCUED!!!";
            roleText.text = "Phone Call";

            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.EagletonThemeAmbience);
        }

        /// <summary>
        /// Also writes the game-mode label as gameModePrecursorText followed by the mode
        /// description.
        /// </summary>
        public void PlayGoToJail()
        {
            winText.text = "JAILBIRDS! ALL F$%CKED UP!";
            roleText.text = "Don't Drop The Soap";
            
            gameModeText.text = gameModePrecursorText +
                EnumExtension.GetDescription(Managers.GameManagers.GameManager.Instance.gameModeType);

            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.GoJail);
        }

        /// <summary>
        /// Adds the product to rotScore: arguments 2 and 1.5 add 3, and a negative multiplier
        /// subtracts.
        /// </summary>
        public void UpdateGooseRot(int rotMultString, float varianceString)
        {
            rotScore += rotMultString * varianceString;
        }
        
        /// <summary>
        /// Per-frame driver for overlays, jail steps, the emergency flash and the ejected goose;
        /// each branch is keyed on the animator's integer State parameter as read this frame.
        /// </summary>
        private void LateUpdate()
        {
            // Gate: while the shared timer is under 4 it only advances; C_FadeVotingPanel and the
            // jail step also reset timer, and each reset reopens this four-second wait.
            if (timer < 4)
            {
                timer += Time.deltaTime;
            return;
            }

            UpdateOverlayState();

            #region Jail Variables
            
            // Everything below, including the emergency flash and ejected-goose movement, runs
            // only while a jail sequence is armed.
            if (!hasJail) return;
            // Local, so it is true only on the frame the counter reaches the last index.
            bool finalTargetReached = false;

            // For the first 20 seconds only jailStart advances; afterwards the timer and duration
            // pair paces each player.
            if (jailStart < 20)
            {
                jailStart += Time.deltaTime;
            }
            else
            {
                

                if (timer < duration)
                {
                    timer += Time.deltaTime;
                }
                else
                {

                    targetJailPlayer++;

                    // The last target is player count minus 1; with 5 players the sequence
                    // finishes when the counter reaches 4.
                    if (targetJailPlayer == Managers.GameManagers.GameManager.Instance.GetListPlayers().Count - 1)
                        finalTargetReached = true;

                    timer = 0;

                    // A random base of 0.2 to 0.8 seconds plus 0.25 per step; at step 2 the
                    // duration lies between 0.7 and 1.3 seconds.
                    duration = UnityEngine.Random.Range(.2f, .8f) + ((targetJailPlayer * 0.1f) * 2.5f);
                }
            }
            #endregion
            
            //red emergency stuff
            if (transitionAnimator.GetInteger("State") == 1)
            {
                // State 1 raises the flash alpha by 0.2 per frame, reaching 1 in about five
                // frames; state 2 lowers it by 0.02, taking about 50 frames to reach 0.
                if (emergencyAlpha.alpha < 1)
                    emergencyAlpha.alpha += .2f;
                
                else emergencyAlpha.alpha = 1;
            }
            
            if (transitionAnimator.GetInteger("State") == 2)
            {
                if (emergencyAlpha.alpha > 0)
                    emergencyAlpha.alpha -= .02f;
                
                else emergencyAlpha.alpha = 0;
            }

            //Getting the player bodies position from the eject rock
            if (transitionAnimator.GetInteger("State") == 3 && !Managers.GameManagers.GameManager.IsIntroTrueLies())
            {
                // In the task-farming intro the method returns here, so the state-4 jail block
                // below is also skipped that frame.
                if (Managers.GameManagers.GameManager.IsIntroTaskFarming())
                {
                    Debug.Log("call task farming ejection here");
                    return;
                }
                
                ejectionRock.Translate(Vector3.zero);
                ejectionRock.Rotate(Vector3.zero);

                // Lerp with Time.deltaTime moves the goose that fraction of its remaining distance
                // each frame, about 1/60 at 60 fps, easing it toward the origin.
                ejectedGooseObject.transform.localPosition = Vector3.Lerp(ejectedGooseObject.transform.localPosition,
                    Vector3.zero, Time.deltaTime);
            }

            //End of meeting screen
            if (transitionAnimator.GetInteger("State") == 4 && hasJail)
            {
                // The jail animation holds its start pose until jailStart passes 12.
                if (jailStart < 12)
                    return;
                
                if (!finalTargetReached)
                {
                    // Vector3.Lerp and Mathf.Lerp clamp t to 0..1, so at timer / duration 0.5 the
                    // guard sits at x 800 rotated -30 and the holder at x -1480 rotated -40; past
                    // 1 both hold their end poses.
                    guardGooseBody.transform.parent.localPosition = Vector3.Lerp(Vector3.zero, Vector3.right * 1600, timer / duration);
                    guardGooseBody.transform.parent.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(0, -60, timer / duration));
                    
                    jailPlayerStartPos.localPosition = Vector3.Lerp(new Vector3(-2000, 25, 0), new Vector3(-960, 25, 0), timer / duration);
                    jailPlayerStartPos.rotation = Quaternion.Euler(0, 0, Mathf.Lerp(-80, 0, timer / duration));
                }
                else
                {
                    // On the final frame the current figure is snapped to the guard's pose, guard
                    // and holder return to their start poses and the jail fields are reset, with
                    // targetJailPlayer -1 so the next sequence reaches 0 on its first increment.
                    jailPlayerStartPos.GetChild(targetJailPlayer).rotation = jailPlayerStartPos.rotation;
                    jailPlayerStartPos.GetChild(targetJailPlayer).position = guardGooseBody.transform.parent.position;
                    
                    guardGooseBody.transform.parent.localPosition = Vector3.zero;
                    guardGooseBody.transform.parent.rotation = Quaternion.Euler(0, 0, 0);
                    
                    jailPlayerStartPos.localPosition = new Vector3(-2000, 25, 0);
                    jailPlayerStartPos.rotation = Quaternion.Euler(0, 0, -80);
                    
                    jailStart = 0;
                    targetJailPlayer = -1;
                    hasJail = false;
                    return;
                }

                // Child targetJailPlayer + 1 slides from x 500 into slot targetJailPlayer, so the
                // holder needs one more child than the spawn slots in use.
                jailPlayerStartPos.GetChild(targetJailPlayer + 1).localPosition = Vector3.Lerp(new Vector3(500, 0, 0), jailPlayersSpawnPositions[targetJailPlayer].localPosition, timer / duration);
            }
        }

        /// <summary>
        /// Sets the ejected goose's velocity to (±5, 5), sign from the controller's facing, unless
        /// either blocking flag is set; the Vector3's z is dropped by the 2D body.
        /// </summary>
        public void MakeGooseJump()
        {
            if (!ejectedGooseObject.GetComponent<GooseHATController>().iProhibit && !ejectedGooseObject.GetComponent<GooseHATController>().nifty)
                ejectedGooseObject.GetComponent<Rigidbody2D>().velocity = new Vector3(ejectedGooseObject.GetComponent<GooseHATController>().facingRight ? 5 : -5, 5, 0);
        }

        public void GooseHitBySpear()
        {
            gooseReportBody.color = Color.blue;
        }

        /// <summary>
        /// Creates one overlay per eligible player under overlayParent and registers it in
        /// VotingHandler.overlayDictionary for UpdateOverlayState; True Lies builds overlays from
        /// poll records, other modes from the player list with vote data wired in only while voting
        /// is active.
        /// </summary>
        public void GenerateOverlays()
        {
            bool hasVoting = !Managers.GameManagers.GameManager.IsIntroTrueLies() && !Managers.GameManagers.GameManager.IsIntroTaskFarming();
            List<TransitionOverlayHandler> overlaysToBe = new List<TransitionOverlayHandler>();
            
            // True Lies path in three passes: collect each poll's survival flag, drop non-survival
            // entries that another poll names, then create overlays for the polls that pass the
            // filters.
            if (Managers.GameManagers.GameManager.IsTrueLies())
            {
                HashSet<(string, bool)> disableOverlay = new HashSet<(string, bool)>();

                foreach (KeyValuePair<string, List<PollOption>> pollsRecord in VotingHandler.Instance.pollsRecords)
                {
                    // A poll has a survival option when any of its options has value 1.
                    var survivalOption = pollsRecord.Value.Where(_ => _.value is 1).Select(_ => _).ToList();
                    disableOverlay.Add((pollsRecord.Key, survivalOption.Count > 0));
                }

                foreach (KeyValuePair<string, List<PollOption>> pollsRecord in VotingHandler.Instance.pollsRecords)
                {
                    // Iterates a ToList copy so entries can be removed from the set during the
                    // loop.
                    foreach ((string, bool) killExclusive in disableOverlay.ToList())
                    {
                        if (killExclusive.Item2)
                            continue;
                        
                        // Example: if poll A has no survival option and poll B has an option whose
                        // IDOrValue is A, the entry for A is removed.
                        if (pollsRecord.Value.Any(_ => _.IDOrValue == killExclusive.Item1))
                            disableOverlay.Remove(killExclusive);
                    }
                }

                foreach (KeyValuePair<string, List<PollOption>> pollsRecord in VotingHandler.Instance.pollsRecords)
                {
                    var survivalOption = pollsRecord.Value.Where(_ => _.value is 1).Select(_ => _).ToList();

                    if (survivalOption.Count > 0)
                    {
                        // A survival poll is skipped when the set still holds some
                        // survival-flagged entry and this poll's key has an image prop in the vote
                        // data.
                        if (disableOverlay.Any(_ => _.Item2 && VotingHandler.Instance.voteData.playerImageProps.Any(p => p.PlayerID == pollsRecord.Key)))
                            continue;

                        PlayableEntity player =
                            Managers.GameManagers.GameManager.Instance.GetListPlayers().FirstOrDefault(_ => _.Props.ID == pollsRecord.Key);

                        // Also skipped when the player exists, is a Mechanic or Impostor, and the
                        // first survival option's point-of-view player is dead.
                        if (player is not null && !survivalOption[0].truthChecker.GetPov().Props.IsAlive && player.Role.roleType is RoleType.Mechanic or RoleType.Impostor)
                            continue;
                    }

                    bool atLeastOne = false;

                    foreach (PollOption poll in pollsRecord.Value)
                    {
                        // An overlay needs at least one option judged true while the record's key
                        // still maps to a present player.
                        if (poll.truthChecker.IsTruth() && Managers.GameManagers.GameManager.Instance.GetPlayer(pollsRecord.Key) is not null)
                        {
                            atLeastOne = true;
                            break;
                        }
                    }

                    if (!atLeastOne) continue;

                    TransitionOverlayHandler toh = Instantiate(overlayPrefab, overlayParent.transform);
                    toh.id = pollsRecord.Key;
                    toh.Init();
                    overlaysToBe.Add(toh);
                    // Dictionary.Add throws on a duplicate key, so this expects the id not to be
                    // registered yet.
                    VotingHandler.Instance.overlayDictionary.Add(toh.id, toh);
                    toh.AddPollData(pollsRecord.Value, true);
                }
            }
            else
            {
                for (var i = 0; i < Managers.GameManagers.GameManager.Instance.GetListPlayers().Count; i++)
                {
                    PlayableEntity player = Managers.GameManagers.GameManager.Instance.GetListPlayers()[i];

                    // Without voting only Farmer and Gardener players get overlays, and those
                    // aren't registered in the dictionary.
                    if (!hasVoting && player.Role.roleType != RoleType.Farmer && player.Role.roleType != RoleType.Gardener) continue;
                    
                    TransitionOverlayHandler toh = Instantiate(overlayPrefab, overlayParent.transform);
                    toh.id = player.Props.ID;
                    toh.Init();
                    overlaysToBe.Add(toh);

                    if (!hasVoting) continue;

                    // With voting, the player's first matching vote entry outside the no-one and
                    // skip keys names and registers the overlay; break leaves only the inner loop,
                    // so the same UID under a second vote key reaches Add again and throws on the
                    // duplicate.
                    foreach (KeyValuePair<string, IList<VotePrefabHandler>> votes in VotingHandler.Instance.allVotes.Where(_ =>
                                 _.Key != Vote.Noone && _.Key != Vote.Skip))
                    {
                        foreach (VotePrefabHandler vote in votes.Value)
                        {
                            if (vote.GetUID() != player.Props.ID)
                                continue;
                        
                            toh.gameObject.name = vote.playerName.text;
                            VotingHandler.Instance.overlayDictionary.Add(player.Props.ID, toh);
                            toh.AddPollData(vote.playerName.text, vote.GetCrowImpostorsId());
                            break;
                        }
                    }
                }
            }
            

            // Each image prop with a matching overlay is populated with the local player's alive
            // flag; props without one are passed over by the null-conditional call.
            if (hasVoting)
            {
                for (int i = 0; i < VotingHandler.Instance.voteData.playerImageProps.Count; i++)
                {
                    PlayerImageProp playerImageProp = VotingHandler.Instance.voteData.playerImageProps[i];

                    overlaysToBe.FirstOrDefault(_ => _.id == playerImageProp.PlayerID)?.PopulateData(
                        Managers.GameManagers.GameManager.Instance.GetLocalPlayer().Props.IsAlive, null);
                }
            }
        }

        /// <summary>
        /// Crow-hunt screen: animator state, a glitch burst with its sound, and the zen loop.
        /// </summary>
        public void PlayCrowHuntTransition()
        {
            transitionAnimator.SetInteger("State", CrowHuntScreenT);
            
            PlayGlitchEffect();

            SoundManager.Instance.PlayTransitionLoop(TransitionSceneEnum.ZenScene);
        }

        /// <summary>
        /// Enables the emergency goose's animator and starts a ripple with argument 2, playing clip
        /// 12 only when sound is requested.
        /// </summary>
        public void PlayRippleEffect(bool _withSound, float _saturation = 0f)
        {
            gooseEmergencyBody.GetComponent<Animator>().enabled = true;
            rippleEffect.InitRipple(2);

            if (!_withSound) return;

            audioSource.PlayOneShot(sfxList[12]);
        }

        /// <summary>
        /// Runs the glitch coroutine with argument 15 and plays clip 13.
        /// </summary>
        public void PlayGlitchEffect()
        {
            StartCoroutine(glitchEffect.DoGlitchEffect(15));
            audioSource.PlayOneShot(sfxList[13]);
        }

        public void PlayTransitionSFX(int index)
        {
            audioSource.PlayOneShot(sfxList[index]);
        }

        /// <summary>
        /// Task-farming end screen: on intro it dresses the three podium handlers from live players
        /// or, in a recap, from replay data; otherwise it shows the local player's own gnome level
        /// and XP in the single-player slot.
        /// </summary>
        public void TaskFarmingSpotLightScreen(bool isIntro, RoleType spotlightRoleType,
            Dictionary<string, Dictionary<byte, int>> tasksCompleted)
        {
            TransitionPlayerHandler.UpdateUnlockablePanels(0);
            
            transitionAnimator.SetInteger("State", TaskFarmingT);

            Debug.Log(RoleClassManager.ObtainCorrectRoleType(spotlightRoleType));

            // The role comes from the local player's corrected role type; spotlightRoleType is
            // only logged.
            GGDRole role = GGDRoleDictionary.availableTypeRoles[RoleClassManager.ObtainCorrectRoleType(Managers.GameManagers.GameManager.Instance.GetLocalPlayerRole())];

            if (isIntro)
            {
                winScreenTaskFarming.sprite = role.screenSprite1;
                
                // Burst delays step by 0.25: -25, -24.75 and -24.5 for first to third place.
                FirstPlace.burstDelay = -25 + (0.25f * 0);
                SecondPlace.burstDelay = -25 + (0.25f * 1);
                ThirdPlace.burstDelay = -25 + (0.25f * 2);
                
                TransitionPlayerHandler[] handlers = { FirstPlace, SecondPlace, ThirdPlace };
                var i = 0;

                // Fills handlers in the order entries arrive, with no sorting by task counts here;
                // live players supply previous XP and rank, replay entries their gnome level.
                void APFunc(KeyValuePair<string, Dictionary<byte, int>> item, PlayableEntity player, ReplayPlayerHandler.ReplayPlayerData playerData)
                {
                    TransitionPlayerHandler transitionPlayerHandler;
                    GardenGnomeSO.GardenGnomeProgression progression;
                    
                    // The podium has three handlers, so only the first three entries are shown.
                    if (i >= handlers.Length)
                        return;

                    if (player != null)
                    {
                        transitionPlayerHandler = handlers[i];
                        i++;

                        transitionPlayerHandler.GetComponent<Animator>().enabled = false;
                        transitionPlayerHandler.bodyColor.sprite = ColorDictionaryHolder.Instance.colors[player.Settings
                            .PlayerColour];
                        
                        TransitionPlayerHandler.SetCosmeticIds(
                                TransitionPlayerHandler.ECosmeticRoles.LastToLose, player.Props.Clothes, player.Props.Hat,
                                player.Props.Eyes,
                                        player.Scripts.PlayerHandler.facingRight);

                        transitionPlayerHandler.currentXp.text = player.Props.PreviousXP.ToString();
                        // If no progression entry matches the rank, FirstOrDefault gives null and
                        // reading amountXpNeeded throws; the non-intro branch uses 0 in that case.
                        progression =
                            GardenGnomeSO.Instance.gardenGnomeProgressionMatch.FirstOrDefault(
                                _ => _.level == player.Props.PreviousRank);
                        transitionPlayerHandler.previousXp.text = progression.amountXpNeeded.ToString();
                        transitionPlayerHandler.previousRank = player.Props.PreviousRank;
                    }
                    else
                    {
                        transitionPlayerHandler = handlers[i];
                        i++;

                        transitionPlayerHandler.GetComponent<Animator>().enabled = false;
                        transitionPlayerHandler.bodyColor.sprite = ColorDictionaryHolder.Instance.colors[playerData.playerColour];
                        TransitionPlayerHandler.SetCosmeticIds(
                                TransitionPlayerHandler.ECosmeticRoles.LastToLose, playerData.clothesId, playerData.hatId, playerData.eyesId, playerData.facingRight);
                        
                        transitionPlayerHandler.currentXp.text = playerData.gardenGnomeLevel.ToString();
                        progression =
                            GardenGnomeSO.Instance.gardenGnomeProgressionMatch.FirstOrDefault(
                                _ => _.level == playerData.gardenGnomeLevel);
                        transitionPlayerHandler.previousXp.text = progression.amountXpNeeded.ToString();
                    }
                }
                
                // Live games use only entries whose player is still present, while the recap path
                // iterates every entry and looks each one up as a replay player.
                Dictionary<string, Dictionary<byte, int>> presentPlayersTasks = 
                    tasksCompleted.Where(x => Managers.GameManagers.GameManager.Instance.GetPlayer(x.Key) is not null)
                        .ToDictionary(kv => kv.Key, kv => kv.Value);

                if (ReplayGameManager.Instance.inRecap)
                {
                    foreach (KeyValuePair<string, Dictionary<byte,int>> item in tasksCompleted)
                    {
                        ReplayPlayerHandler player = ReplayGameManager.Instance.GetReplayPlayerHandler(item.Key);

                        APFunc(item, null, player.playerData);
                    }
                }
                else
                {
                    foreach (KeyValuePair<string, Dictionary<byte,int>> item in presentPlayersTasks)
                    {
                        
                        PlayableEntity player = GameManager.Instance.GetPlayer(item.Key);

                        APFunc(item, player, null);
                    }
                }
            }
            else
            {
                // Player's data is not yet updated, do it manually by retrieval
                GardenGnomeSO.GardenGnomeProgression progression = 
                    GardenGnomeSO.Instance.gardenGnomeProgressionMatch.FirstOrDefault(_ => _.level == PlayerData.Instance.localPlayerData.gardenGnomeData.currentGardenGnomeLevel);
                
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().uids.text = SocialMenuManager.Instance.GetLocalPlayerUID();
                
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().id.text = HubManager.LocalPlayerSettings.Username;
                
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().currentXp.text = PlayerData.Instance.localPlayerData.gardenGnomeData.currentGardenGnomeXp.ToString();
                // Falls back to 0 needed XP when no progression entry matches the current level.
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().previousXp.text = (progression
                                                                                                        is null
                        ? 0
                        : progression.amountXpNeeded).ToString();
                
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().previousRank = PlayerData.Instance.localPlayerData.gardenGnomeData.currentGardenGnomeLevel;
                

                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().GetComponent<Animator>().enabled = false;
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().bodyColor.sprite =
                    ColorDictionaryHolder.Instance.colors[RoleClassManager.Instance.localPlayerProps.PlayerColour]; 
                
                TransitionPlayerHandler.SetCosmeticIds(
                        TransitionPlayerHandler.ECosmeticRoles.LastToLose, RoleClassManager.Instance.localPlayerProps.Clothes,
                        RoleClassManager.Instance.localPlayerProps.Hat, RoleClassManager.Instance.localPlayerProps.Eyes,
                                RoleClassManager.Instance.localPlayerProps.FacingRight);
            }
        }

        /// <summary>
        /// Rabbit-statistics end screen: the intro call builds a TLCPlayerData per player into
        /// tlcPlayerData, from replay rows in a recap or from live rows and award arrays otherwise;
        /// the later call reads back the local player's entry to fill the single-player slot.
        /// </summary>
        public void TLCSpotLightScreen(bool isIntro, RoleType type, object[] tlcPlayerDataObject)
        {
            TransitionPlayerHandler.UpdateUnlockablePanels(0);
            
            transitionAnimator.SetInteger("State", TLCT);
            
            GGDRole role = GGDRoleDictionary.availableTypeRoles[RoleClassManager.ObtainCorrectRoleType(Managers.GameManagers.GameManager.Instance.GetLocalPlayerRole())];

            if (isIntro)
            {
                // Applies the Random Skull effect to the local character on intro.
                EffectDatabase.Instance.effectDictionary["Random Skull"].DoEffect(PlayerData.Instance.character, doShow: true);

                if (ReplayGameManager.Instance.inRecap)
                {
                    Dictionary<string, RabbitStatisticAccumulator> dictionaryOfPercentages = 
                        new Dictionary<string, RabbitStatisticAccumulator>();

                    foreach (ReplayPlayerHandler.ReplayPlayerData player in ReplayPlayerHandler.Instance.playersData)
                    {
                        dictionaryOfPercentages.TryAdd(player.uid, new RabbitStatisticAccumulator(player));
                    }

                    // Replay rows use fixed columns: 0 the player uid, 8 the event kind, 9 the
                    // sub-kind for Normal events and 11 a count; the uid must be in the dictionary
                    // built above or the lookup throws.
                    foreach (object[] data in HubManager.Instance.fullGameDataTTV[0].Data[0].Array)
                    {
                        RabbitStatisticAccumulator rsa = dictionaryOfPercentages[(string) data[0]];
                        switch (data[8])
                        {
                            // Each death-type event adds to TimesBeingKilled and the specific
                            // kinds also bump their own counter, so a KickedOut row adds 1 to both
                            // killed and kicked.
                            case "Downed": 
                                rsa.TimesBeingKilled++;
                                break;
                            
                            case "KickedOut": 
                                rsa.TimesBeingKilled++;
                                rsa.TimesBeingKicked++;
                                break;

                            case "GotReported": 
                                rsa.TimesBeingKilled++;
                                rsa.TimesBeingReported++;
                                break;

                            case "SilverDuck": 
                                rsa.TimesBeingKilled++;
                                rsa.TimesWasingTheSilverDuck++;
                                break;

                            case "Normal":
                                switch (data[9])
                                {
                                    // KillDowns adds the row's count to TimesRam.
                                    case "KillDowns":
                                        rsa.TimesRam += (int)data[11];
                                        break;

                                    case "Traps":
                                        break;

                                    case "Revives":
                                        // Online rows carry a count in column 11; offline each row
                                        // counts as one.
                                        if (NetworkedManager.Instance.IsOnline)
                                            rsa.TimesRevived += (int)data[11];
                                        else
                                            rsa.TimesRevived++;
                                        
                                        break;

                                    case "saves":
                                        break;

                                    case "Drags":
                                        if (NetworkedManager.Instance.IsOnline)
                                            rsa.TimesDragged += (int)data[11];
                                        else
                                            rsa.TimesDragged++;
                                        
                                        break;
                                    
                                    case "TaskComplete": break;
                                    case null: break;
                                    // Unknown sub-kinds are logged as errors; null and the listed
                                    // no-op kinds are ignored.
                                    default: Debug.LogError(data[9]); break;
                                }

                                break;
                            
                            default: break;
                        }
                    }

                    // Recap entries take their stats straight from the accumulator; each pair
                    // holds a count done and a count received.
                    foreach ((string uid, RabbitStatisticAccumulator rabbitStatistics) in dictionaryOfPercentages)
                    {
                        TLCPlayerData tlcData = new TLCPlayerData
                        {
                            playerId = rabbitStatistics.Player.uid,
                            level = rabbitStatistics.Player.gardenGnomeLevel,
                            username = rabbitStatistics.Player.playerName,
                            color = rabbitStatistics.Player.playerColour,
                            clothesId = rabbitStatistics.Player.clothesId,
                            hatId = rabbitStatistics.Player.hatId,
                            eyesId = rabbitStatistics.Player.eyesId,
                            facingRight = rabbitStatistics.Player.facingRight,
                            killValues = new []{rabbitStatistics.TotalKilled, rabbitStatistics.TimesBeingKilled},
                            downedValues = new []{rabbitStatistics.TimesRevived, rabbitStatistics.TimesBeingDowned},
                            votingValues = new []{rabbitStatistics.FalsifyReport, rabbitStatistics.TimesBeingReported},
                            ramValues = new []{rabbitStatistics.TimesRam, rabbitStatistics.TimesRammed},
                            dragValues = new []{rabbitStatistics.TimesDragged, rabbitStatistics.TimesBeingDragged},
                            tasksValues = new []{rabbitStatistics.TotalTasks, rabbitStatistics.TasksCompleted},
                            effectiveRole = RoleClassManager.ObtainCorrectRoleType(rabbitStatistics.EntityRole)
                        };

                        // Add throws on a duplicate id, so tlcPlayerData must not already hold
                        // these players when the intro runs.
                        tlcPlayerData.Add(tlcData.playerId, tlcData);

                        // Set inside the loop with the same value each time, so it stays unset
                        // only when there are no players.
                        winScreenTLC.sprite = role.screenSprite1;
                    }
                }
                else
                {
                    
                    Dictionary<string, TLCAccumulator> tlcAccumulators = new Dictionary<string, TLCAccumulator>();
                    Dictionary<string, RabbitStatisticAccumulator> dictionaryOfPercentages = 
                        new Dictionary<string, RabbitStatisticAccumulator>();
                    // tlcPlayerDataObject is read by position in player-list order, each element
                    // cast to object[]; it needs at least one entry per player.
                    int playerIndex = 0;

                    foreach (PlayableEntity player in Managers.GameManagers.GameManager.Instance.GetListPlayers())
                    {
                        dictionaryOfPercentages.TryAdd(player.Props.ID, new RabbitStatisticAccumulator(player));
                        
                        tlcAccumulators.TryAdd(player.Props.ID, new TLCAccumulator(player));
                        tlcAccumulators[player.Props.ID].TLCAccumulatorAward = (object[]) tlcPlayerDataObject[playerIndex++];
                    }

                    // Live rows are pipe-separated strings with the same column layout as the
                    // replay rows.
                    foreach (string datum in HubManager.Instance.fullMessageQueue)
                    {
                        var split = datum.Split('|');

                        switch (split[8])
                        {
                            case "Downed": {
                                RabbitStatisticAccumulator rsa = dictionaryOfPercentages[split[0]];
                                
                                rsa.TimesBeingKilled++;
                                
                                break;}
                            
                            case "KickedOut": {
                                RabbitStatisticAccumulator rsa = dictionaryOfPercentages[split[0]];
                                
                                rsa.TimesBeingKilled++;
                                rsa.TimesBeingKicked++;
                                
                                break;}

                            case "GotReported":
                            {
                                RabbitStatisticAccumulator rsa = dictionaryOfPercentages[split[0]];

                                rsa.TimesBeingKilled++;
                                rsa.TimesBeingReported++;
                                break;
                            }
                                
                            case "SilverDuck": {
                                RabbitStatisticAccumulator rsa = dictionaryOfPercentages[split[0]];

                                rsa.TimesBeingKilled++;
                                rsa.TimesWasingTheSilverDuck++;
                                break;}

                            case "Normal":
                            {
                                switch (split[9])
                                {
                                    case "KillDowns":
                                    {
                                        RabbitStatisticAccumulator rsa = dictionaryOfPercentages[split[0]];
                                        
                                        // int.Parse throws if column 11 isn't an integer.
                                        rsa.TimesRam += int.Parse(split[11]);
                                        break;
                                    }
                                    case "Traps":
                                        break;
                                    case "Revives":
                                    {
                                        RabbitStatisticAccumulator rsa = dictionaryOfPercentages[split[0]];

                                        // Unlike the replay path, live Revives and Drags always
                                        // count 1 per row.
                                        rsa.TimesRevived++;
                                        
                                        break;
                                    }
                                    case "saves":
                                        break;
                                    case "Drags":
                                    {
                                        RabbitStatisticAccumulator rsa = dictionaryOfPercentages[split[0]];

                                        rsa.TimesDragged++;
                                        break;
                                    }
                                    case "TaskComplete":
                                        break;
                                }

                                break;
                            }
                        }
                    }

                    
                    
                    // Live entries take their six stat pairs from the award arrays; the
                    // accumulator supplies only effectiveRole.
                    foreach (KeyValuePair<string, RabbitStatisticAccumulator> kv in dictionaryOfPercentages)
                    {
                        RabbitStatisticAccumulator rabbitStatistics = kv.Value;
                        
                        PlayableEntity player = Managers.GameManagers.GameManager.Instance.GetPlayer(kv.Key);
                        
                        // Each value is found by the position of its label in
                        // TLCAccumulator.TLCMessages: if Kill Count sits at index 0 the first kill
                        // value is award[0]; a missing label gives index -1 and the array access
                        // throws.
                        TLCPlayerData tlcData = new TLCPlayerData
                        {
                            playerId = player.Props.ID,
                            level = player.Props.PreviousRank,
                            username = player.Props.Username,
                            color = player.Props.Settings.PlayerColour,
                            clothesId = player.Props.Clothes,
                            hatId = player.Props.Hat,
                            eyesId = player.Props.Eyes,
                            facingRight = player.Scripts.PlayerHandler.facingRight,
                            killValues = new []{(int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Kill Count")], (int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Times Killed")]},
                            downedValues = new []{(int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Revive Count")], (int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Times Downed")]},
                            votingValues = new []{(int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Times Who Did It")], (int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Times Voted To Kick")]},
                            ramValues = new []{(int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Ram Count")], (int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Times Rammed")]},
                            dragValues = new []{(int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Drag Count")], (int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Times Being Dragged")]},
                            tasksValues = new []{(int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Times Task Completed")], (int) tlcAccumulators[kv.Key].TLCAccumulatorAward[Array.IndexOf(TLCAccumulator.TLCMessages, "Available Tasks")]},
                            effectiveRole = RoleClassManager.ObtainCorrectRoleType(rabbitStatistics.EntityRole)
                        };
                        
                        tlcPlayerData.Add(tlcData.playerId, tlcData);
                        
                        winScreenTLC.sprite = role.screenSprite1;
                    }
                }
            }
            else
            {
                Debug.Log(tlcPlayerData.Count);

                // Throws KeyNotFoundException unless the intro call stored the local player's
                // entry.
                TLCPlayerData playerData = tlcPlayerData[Managers.GameManagers.GameManager.Instance.GetLocalPlayer().Props.ID];
                
                Debug.Log(playerData.username);

                GardenGnomeSO.GardenGnomeProgression progression =
                    GardenGnomeSO.Instance.gardenGnomeProgressionMatch.FirstOrDefault(_ => _.level == playerData.level);
                
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().uids.text = playerData.playerId;
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().id.text = playerData.username;
                // The XP label shows the stored level, and the needed XP comes from the
                // progression entry for that level, or 0 when none matches.
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().currentXp.text = playerData.level.ToString();
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().previousXp.text = (progression
                                                                                                        is null
                        ? 0
                        : progression.amountXpNeeded).ToString();
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().previousRank = playerData.level;
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().GetComponent<Animator>().enabled = false;
                
                justMe.transform.GetChild(0).GetComponent<TransitionPlayerHandler>().bodyColor.sprite = ColorDictionaryHolder.Instance.colors[playerData.color];
                
                TransitionPlayerHandler.SetCosmeticIds(
                        TransitionPlayerHandler.ECosmeticRoles.LastToLose, playerData.clothesId, playerData.hatId,
                        playerData.eyesId, playerData.facingRight);
            }
        }

        /// <summary>
        /// Picks a guard-goose clothes sprite by player name and mirrors the image for facing;
        /// three tables apply in order, dummy players, suspect IDs, then everyone else, and only
        /// the first that applies is used.
        /// </summary>
        public void CheckGooseSprite(string uid, string id, Image image, bool facingRight)
        {
            // A negative x scale mirrors the image for a left-facing goose.
            image.transform.localScale = new Vector3(facingRight ? 1 : -1, 1, 1);
            
            if (uid == UserField.DUMMY_UID)
            {
                // Dummy names are matched in both lowercase and capitalised forms because string
                // switches are case-sensitive; an unlisted name leaves the sprite and colour
                // unchanged.
                switch (id)
                {
                    case "gary": image.sprite = guardGooseClothesSprites[4]; break;
                    case "Gary": image.sprite = guardGooseClothesSprites[4]; break;
                    case "clydesdale": image.sprite = guardGooseClothesSprites[1]; break;
                    case "Clydesdale": image.sprite = guardGooseClothesSprites[1]; break;
                    case "skuller": image.sprite = guardGooseClothesSprites[5]; break;
                    case "Skuller": image.sprite = guardGooseClothesSprites[5]; break;
                    case "alien": image.sprite = guardGooseClothesSprites[2]; break;
                    case "Alien": image.sprite = guardGooseClothesSprites[2]; break;
                    case "FPSTESTER": image.sprite = guardGooseClothesSprites[3]; break;
                    case "BestDev": image.sprite = guardGooseClothesSprites[3]; break;
                }
                return;
            }
            
            if (UnlockablesManager.Instance.IdIsSuspect(uid))
            {
                switch (id)
                {
                    case "Clydesdale": image.sprite = guardGooseClothesSprites[1]; break;
                    case "Mechasaur": image.sprite = guardGooseClothesSprites[0]; break;
                    case "Mechasaur (Dev)": image.sprite = guardGooseClothesSprites[6]; break;
                    case "Alien(HisOwnTake)": image.sprite = guardGooseClothesSprites[2]; break;
                    case "BestDev": image.sprite = guardGooseClothesSprites[3]; break;
                    // Unlisted suspect names get sprite 0 with a clear colour, hiding the image;
                    // SwitchUnlockableSprite is where the colour is set back to white.
                    default:
                        image.sprite = guardGooseClothesSprites[0];
                        image.color = Color.clear;
                        break;
                }
                return;
            }
            
            switch (id)
            {
                case "Mario": image.sprite = guardGooseClothesSprites[8]; break;
                case "Luigi": image.sprite = guardGooseClothesSprites[9]; break;
                case "Wario": image.sprite = guardGooseClothesSprites[10]; break;
                case "Waluigi": image.sprite = guardGooseClothesSprites[11]; break;
                case "GD MAPLE": image.sprite = guardGooseClothesSprites[12]; break;
                case "GD Willow": image.sprite = guardGooseClothesSprites[12]; break;
                case "GD WILLOW": image.sprite = guardGooseClothesSprites[12]; break;
                case "Maple P1": image.sprite = guardGooseClothesSprites[13]; break;
                case "Willow P2": image.sprite = guardGooseClothesSprites[13]; break;
                case "Willow P3": image.sprite = guardGooseClothesSprites[13]; break;
                case "Maple P4": image.sprite = guardGooseClothesSprites[13]; break;
                // Any other name is hidden the same way, with sprite 0 and a clear colour.
                default:
                    image.sprite = guardGooseClothesSprites[0];
                    image.color = Color.clear;
                    break;
            }
        }

        /// <summary>
        /// Applies an unlockable's sprite only when its colour variant exists and FormJobCheck
        /// passes, otherwise leaving the image untouched; the key is the unlockable UID followed by
        /// Appearance.RED's name for dummy players or FPPTester.currentColor for others, and a hit
        /// resets the colour to white, undoing a clear colour from CheckGooseSprite.
        /// </summary>
        private void SwitchUnlockableSprite(string uid, UnlockableInfo unlockable, Image image)
        {
            UnlockableInfo current = unlockable;

            if (!UnlockablesManager.Instance.unlockableColorDictionary.TryGetValue(current.UID + (uid == UserField.DUMMY_UID ? Appearance.RED.ToString() : FPPTester.currentColor),
                    out Func<Sprite> f) || 
                !UnlockablesManager.Instance.FormJobCheck(current.UID)) return;

            image.color = Color.white;
            image.sprite = f();
        }
    }
}
