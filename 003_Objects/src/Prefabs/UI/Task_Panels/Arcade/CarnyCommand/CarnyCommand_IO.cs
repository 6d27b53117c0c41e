/*
 * Runs a carnival shooting mini-game inside a task panel. The player moves a cart, loads balloon
 * bombs and fires at clowns. Awake loads the balloon and string sprites and looks up the gamepad
 * actions. OnEnable and each finished pixel transition call ResetGameLocal, which refills the idle
 * clown list, re-hooks clown events, zeroes the counters and, one frame later, raises OnResetGame.
 * Clown events come back through OnClownEvent to keep spawn counts, score and the win check. The
 * cart, clowns and balloon cluster read their shared settings and sprites through the public
 * getters at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Prefabs.UI.Task_Panels.Common;
using Utilities;
using UnityEngine.InputSystem;
using static Prefabs.UI.Task_Panels.Arcade.CarnyCommand.CCBalloonCluster;

namespace Prefabs.UI.Task_Panels.Arcade.CarnyCommand
{
    public partial class CarnyCommand_IO : TaskPanel
    {
        #region Sprite Cycles

        /// <summary>
        /// Raised by UpdateSpriteCycleLocal on each full environment sprite step, and directly by
        /// UseClicked on every Use press, including after the game is over.
        /// </summary>
        public delegate void UpdateSpriteCycle();
        public event UpdateSpriteCycle OnUpdateSpriteCycle;

        /// <summary>
        /// Raised only from OnShotSuccess, so listeners get an extra sprite step each time a clown
        /// is hit.
        /// </summary>
        public delegate void UpdateHalfSpriteCycle();
        public event UpdateHalfSpriteCycle OnUpdateHalfSpriteCycle;

        #endregion Sprite Cycles

        #region Game Setup

        /// <summary>
        /// Raised one frame after ResetGameLocal. WinGame and GameOver remove each clown's
        /// ResetClown from it, so later resets skip those clowns.
        /// </summary>
        public delegate void ResetGame();
        public event ResetGame OnResetGame;

        public delegate void SpawnClownEvent(byte clownID);
        public event SpawnClownEvent OnSpawnClownEvent;

        #endregion Game Setup

        #region Serialized Fields

        //Game References
        [Header("Game References")]
        [SerializeField] private CCCart cart = null;
        /// <summary>
        /// A clown's position in this array is the index used by OnClownEvent, OnClownDespawn and
        /// the cannon target IDs. OnShotSuccess indexes it by ClownID, so each clown's ClownID must
        /// equal its slot.
        /// </summary>
        [SerializeField] private CCClown[] clowns = null;

        [SerializeField] private Transform clownLayer = null;
        [SerializeField] private Transform cartLayer = null;

        [SerializeField] private Image gameOverScreen = null;
        //Score Images
        [SerializeField] private Image scoreImage = null;
        /// <summary>
        /// Indexed by downedClowns after each kill. With downedClownsToWin at 8 the last index
        /// shown is 8, so the array needs at least downedClownsToWin + 1 sprites.
        /// </summary>
        [SerializeField] private Sprite[] scoreSprites = null;
        //Sprite Cycling
        [SerializeField] private EnvironmentAnimation[] environmentAnimations = null;
        //Cart UI References
        [SerializeField] private Image[] railIndicators = null;
        /// <summary>
        /// movingSprites is indexed by a CartPositions value cast to int. An empty movingSprites
        /// array stops both the FixedUpdate timer and WaitAnimationCycle.
        /// </summary>
        [SerializeField] private Attendant attendant = new Attendant();

        //Audio
        [SerializeField] private FastSFXGroup sfx = null;

        [SerializeField] private AnimatedPixelTransition animatedPixelTransition = null;

        //Game Settings
        [Header("Game Settings")]
        [SerializeField] private byte downedClownsToWin = 8;
        /// <summary>
        /// SpawnClown only calls another clown while fewer than this many are moving.
        /// </summary>
        [SerializeField] private byte maxNumberOfSpawnedClowns = 4;

        /// <summary>
        /// UpdateSpriteCycleTimer fires one step after the counter reaches this value, so with 20
        /// the cycle advances once every 21 FixedUpdate calls.
        /// </summary>
        [SerializeField] private uint framesBetweenSpriteSwap = 20;

        //Screen Restriction
        [SerializeField] private short groundHeight = 9;
        [SerializeField] private short frameTop = 181;
        [SerializeField] private short frameBottom = -137;

        //Clowns
        [Header("General Clown References & Settings")]
        [SerializeField] private CCBalloonCluster balloonCluster = null;
        
        /// <summary>
        /// Keyed by colour. Awake keeps each entry's serialized array length but replaces its
        /// contents with sprites loaded by generated names.
        /// </summary>
        [SerializeField] private SerializableDictionary<BalloonColours, SpriteArray> balloonFullSprites = null;
        [SerializeField] private SerializableDictionary<BalloonColours, SpriteArray> balloonPoppedSprites = null;
        /// <summary>
        /// Only the array length set in the inspector matters. Awake swaps the contents for sprites
        /// named "String_00" followed by the index.
        /// </summary>
        [SerializeField] private Sprite[] balloonStringSprites = null;

        //Tutorial References
        [Header("Tutorial References")]
        [SerializeField] private SerializableDictionary<BalloonColours, Sprite> balloonIndicatorArrows = null;
        private const byte indicatorArrowXOffset = 10;
        private const byte indicatorArrowYOffset = 120;
        /// <summary>
        /// Set by OnLoadCannon from the cluster counts: orange 3/2/1 gives 0/1/2, purple gives
        /// 3/4/5 and pink gives 6/7/8.
        /// </summary>
        private byte balloonIndicatorArrowIndex = 0;

        [SerializeField] private SerializableDictionary<BalloonColours, Image> loadBombButtons = null;
        [SerializeField] private Image fireButton = null;
        /// <summary>
        /// Tutorial step: it is 0 until the first shoulder press, moves to 1, and moves to 2 on the
        /// first successful fire.
        /// </summary>
        private byte clownTutorialIndex = 0;
        /// <summary>
        /// Holds the running highlight so HighlightButton can stop it before starting another,
        /// leaving only one scaling a button at a time.
        /// </summary>
        private Coroutine highlightButtonCoroutine = null;
        /// <summary>
        /// Scale change per frame. Shrinking from 1 to the 0.8 floor takes 0.2 / 0.005 = 40 frames,
        /// so a full pulse lasts about 80 frames.
        /// </summary>
        private const float buttonHighlightScaleFactor = .005f;

        #endregion Serialized Fields

        #region General Clown References & Settings

        /// <summary>
        /// Its length, not its contents, decides how many indices ResetGameLocal adds to
        /// idleClownsIndices. Those indices are then used to pick from clowns.
        /// </summary>
        [SerializeField] private ClownSpawnPositions[] clownSpawnPositions = null;
        
        /// <summary>
        /// Value that UpdateClownSpawnTimer writes each time a clown starts moving or despawns.
        /// SpawnClown only calls a clown while the timer is 0.
        /// </summary>
        [SerializeField] private byte clownSpawnTimerMax = 60;
        /// <summary>
        /// Read through GetClownShotdownCurveValue.
        /// </summary>
        [SerializeField] private AnimationCurve clownShotdownCurve = null;

        #endregion General Clown References & Settings

        #region Serialized Structs

        /// <summary>
        /// Pairs a spawn point with the cart position that spawn is linked to.
        /// </summary>
        [Serializable]
        struct ClownSpawnPositions
        {
            public Vector2 position;
            public CartPositions cartPosition;
        }

        /// <summary>
        /// The attendant image plus its sprite sets. idleSpriteIndex is advanced by
        /// WaitAnimationCycle.
        /// </summary>
        [Serializable]
        struct Attendant
        {
            public Image image;
            public Sprite[] idleSprites;
            public byte idleSpriteIndex;
            public Sprite[] movingSprites;
        }

        #endregion Serialized Structs

        #region Game Variables

        /// <summary>
        /// Found in Awake and read by GetCanvasScale.
        /// </summary>
        private Canvas parentCanvas = null;

        /// <summary>
        /// Updated by OnMoveCart and used by AttendantUpdateSprite to pick the attendant's moving
        /// sprite.
        /// </summary>
        private CartPositions lastCartPosition = CartPositions.Middle;
        /// <summary>
        /// Frame counter for the environment cycle. It runs from 0 up to framesBetweenSpriteSwap
        /// and then resets.
        /// </summary>
        private byte currentFramesOnSprite = 0;
        private byte enviromentCurrentSpriteIndex = 0;
        /// <summary>
        /// SpawnClown only calls a clown while this is 0.
        /// </summary>
        private byte clownSpawnTimer = 0;

        /// <summary>
        /// Clown indices that SpawnClown may pick from. ResetGameLocal fills it and OnClownDespawn
        /// adds to it.
        /// </summary>
        private List<byte> idleClownsIndices;
        private byte currentNumberOfSpawnedClowns = 0;

        /// <summary>
        /// Kills so far. It is also the index into scoreSprites.
        /// </summary>
        private byte downedClowns = 0;
        /// <summary>
        /// Set by WinGame. While true, the shoulder and Use handlers do nothing beyond UseClicked's
        /// sprite-cycle event.
        /// </summary>
        private bool isGameOver = false;

        #endregion Game Variables

        #region Input Actions

        private InputAction leftShoulderAction = null;
        private InputAction rightShoulderAction = null;
        private InputAction useAction = null;
        /// <summary>
        /// Written by OnEnable and OnGamepadBeingUsedChanged from the last input device flag.
        /// </summary>
        private bool canUseGamepad = false;

        #endregion Input Actions

        #region Setup

        protected override void Awake()
        {
            // The clown files and indices are laid out for at most nine clowns, so a larger array
            // only logs a warning here and is not prevented.
            if (clowns.Length > 9)
                Debug.LogWarning("CCI/Awake: The IO has been set up for more than nine clowns - It will not work because the files and indices are set up for just nine." +
                    " Let Zaldavel know and he can modify the game for more clowns :)" +
                    " The current number of clowns on the IO is " + clowns.Length);
            //Have to assign these somewhere, and awake seems easy enough to grab.
            parentCanvas = GetComponentInParent<Canvas>();
            // Must run before any GamepadOnEnable or GamepadOnDisable call, because it fills the
            // three action fields those methods hook handlers onto.
            GamepadOnAwake();
            currentFramesOnSprite = 0;
            enviromentCurrentSpriteIndex = 0;
            clownSpawnTimer = 0;

            idleClownsIndices = new List<byte>();
            currentNumberOfSpawnedClowns = 0;
            downedClowns = 0;

            // For each colour, the serialized array length sets how many names to build. With 3
            // orange entries the names are "balloon_orange_0", "balloon_orange_1" and
            // "balloon_orange_2", and the loaded sprites replace the array.
            int currentBalloonSpritesCount = balloonFullSprites[BalloonColours.Orange].sprites.Length;
            string[] tmpBalloonNames = new string[currentBalloonSpritesCount];
            for (byte i = 0; i < currentBalloonSpritesCount; i++)
            {
                tmpBalloonNames[i] = "balloon_" + BalloonColours.Orange.ToString().ToLower() + "_" + i;
            }
            balloonFullSprites[BalloonColours.Orange].sprites = CCClown.GetBalloonSprites(tmpBalloonNames, BalloonColours.Orange);
            currentBalloonSpritesCount = balloonFullSprites[BalloonColours.Purple].sprites.Length;
            tmpBalloonNames = new string[currentBalloonSpritesCount];
            for (byte i = 0; i < currentBalloonSpritesCount; i++)
            {
                tmpBalloonNames[i] = "balloon_" + BalloonColours.Purple.ToString().ToLower() + "_" + i;
            }
            balloonFullSprites[BalloonColours.Purple].sprites = CCClown.GetBalloonSprites(tmpBalloonNames, BalloonColours.Purple);
            currentBalloonSpritesCount = balloonFullSprites[BalloonColours.Pink].sprites.Length;
            tmpBalloonNames = new string[currentBalloonSpritesCount];
            for (byte i = 0; i < currentBalloonSpritesCount; i++)
            {
                tmpBalloonNames[i] = "balloon_" + BalloonColours.Pink.ToString().ToLower() + "_" + i;
            }
            balloonFullSprites[BalloonColours.Pink].sprites = CCClown.GetBalloonSprites(tmpBalloonNames, BalloonColours.Pink);
            currentBalloonSpritesCount = balloonFullSprites[BalloonColours.Green].sprites.Length;
            tmpBalloonNames = new string[currentBalloonSpritesCount];
            for (byte i = 0; i < currentBalloonSpritesCount; i++)
            {
                tmpBalloonNames[i] = "balloon_" + BalloonColours.Green.ToString().ToLower() + "_" + i;
            }
            balloonFullSprites[BalloonColours.Green].sprites = CCClown.GetBalloonSprites(tmpBalloonNames, BalloonColours.Green);

            // Popped sprites follow the same pattern with "_squeak_" before the index, so 2 pink
            // entries give "balloon_pink_squeak_0" and "balloon_pink_squeak_1".
            currentBalloonSpritesCount = balloonPoppedSprites[BalloonColours.Orange].sprites.Length;
            tmpBalloonNames = new string[currentBalloonSpritesCount];
            for (byte i = 0; i < currentBalloonSpritesCount; i++)
            {
                tmpBalloonNames[i] = "balloon_" + BalloonColours.Orange.ToString().ToLower() + "_squeak_" + i;
            }
            balloonPoppedSprites[BalloonColours.Orange].sprites = CCClown.GetBalloonSprites(tmpBalloonNames, BalloonColours.Orange);
            currentBalloonSpritesCount = balloonPoppedSprites[BalloonColours.Purple].sprites.Length;
            tmpBalloonNames = new string[currentBalloonSpritesCount];
            for (byte i = 0; i < currentBalloonSpritesCount; i++)
            {
                tmpBalloonNames[i] = "balloon_" + BalloonColours.Purple.ToString().ToLower() + "_squeak_" + i;
            }
            balloonPoppedSprites[BalloonColours.Purple].sprites = CCClown.GetBalloonSprites(tmpBalloonNames, BalloonColours.Purple);
            currentBalloonSpritesCount = balloonPoppedSprites[BalloonColours.Pink].sprites.Length;
            tmpBalloonNames = new string[currentBalloonSpritesCount];
            for (byte i = 0; i < currentBalloonSpritesCount; i++)
            {
                tmpBalloonNames[i] = "balloon_" + BalloonColours.Pink.ToString().ToLower() + "_squeak_" + i;
            }
            balloonPoppedSprites[BalloonColours.Pink].sprites = CCClown.GetBalloonSprites(tmpBalloonNames, BalloonColours.Pink);
            currentBalloonSpritesCount = balloonPoppedSprites[BalloonColours.Green].sprites.Length;
            tmpBalloonNames = new string[currentBalloonSpritesCount];
            for (byte i = 0; i < currentBalloonSpritesCount; i++)
            {
                tmpBalloonNames[i] = "balloon_" + BalloonColours.Green.ToString().ToLower() + "_squeak_" + i;
            }
            balloonPoppedSprites[BalloonColours.Green].sprites = CCClown.GetBalloonSprites(tmpBalloonNames, BalloonColours.Green);

            // The string names append the index straight after "String_00", so index 3 gives
            // "String_003" and index 10 would give "String_0010".
            int currentBalloonStringSpritesCount = balloonStringSprites.Length;
            string[] tmpBalloonStringNames = new string[currentBalloonStringSpritesCount];
            for (byte i = 0; i < currentBalloonStringSpritesCount; i++)
            {
                tmpBalloonStringNames[i] = "String_00" + i;
            }
            balloonStringSprites = CCClown.GetBalloonSprites(tmpBalloonStringNames);

            // The game-over image starts hidden. FadeInGameOverScreen shows it later.
            gameOverScreen.gameObject.SetActive(false);
        }
        /// <summary>
        /// Removes the action handlers and disables the action map when the panel is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            GamepadOnDisable();
        }
        /// <summary>
        /// Decides from InputMonitoringSystem.wasLastUseGamepad, not from newState. It hooks and
        /// enables the actions when the last input was a gamepad and unhooks and disables them
        /// otherwise.
        /// </summary>
        void OnGamepadBeingUsedChanged(bool newState)
        {
            if (!InputMonitoringSystem.wasLastUseGamepad)
            {
                GamepadOnDisable();
                canUseGamepad = false;
            }
            else
            {
                GamepadOnEnable();
                canUseGamepad = true;
            }
        }
        /// <summary>
        /// Sets canUseGamepad from the last device, then resets the game at once and again after
        /// each transition show finishes. ResetGameLocal calls GamepadOnEnable whatever the device,
        /// so the actions end up hooked in both branches.
        /// </summary>
        protected override void OnEnable()
        {
            if (!InputMonitoringSystem.wasLastUseGamepad)
            {
                canUseGamepad = false;
            }
            else
            {
                GamepadOnEnable();
                canUseGamepad = true;
            }

            animatedPixelTransition.OnTransitionShowFinished += ResetGameLocal;
            ResetGameLocal();
        }
        /// <summary>
        /// Undoes the transition subscription from OnEnable so a disabled panel is not reset, and
        /// unhooks the input actions.
        /// </summary>
        private void OnDisable()
        {
            animatedPixelTransition.OnTransitionShowFinished -= ResetGameLocal;
            GamepadOnDisable();
        }

        #endregion Setup

        #region Fixed Update - Loop

        /// <summary>
        /// The environment cycle timer only advances while the attendant has moving sprites.
        /// </summary>
        private void FixedUpdate()
        {
            if (attendant.movingSprites.Length > 0)
                UpdateSpriteCycleTimer();
        }

        /// <summary>
        /// Hooks and enables the input actions before anything else so the new round takes input
        /// straight away.
        /// </summary>
        private void ResetGameLocal()
        {
            GamepadOnEnable();

            // Adds one index per spawn position, from 0 to clownSpawnPositions.Length - 1, to the
            // idle list.
            for (sbyte i = 0; i < clownSpawnPositions.Length; i++)
            {
                idleClownsIndices.Add((byte)i);
            }
            // Removing before adding keeps each clown's OnClownEvent subscribed exactly once,
            // however many times the game resets.
            for (byte i = 0; i < clowns.Length; i++)
            {
                clowns[i].OnClownEvent -= OnClownEvent;
                clowns[i].OnClownEvent += OnClownEvent;
            }

            currentFramesOnSprite = 0;
            enviromentCurrentSpriteIndex = 0;
            clownSpawnTimer = 0;
            currentNumberOfSpawnedClowns = 0;
            downedClowns = 0;
            isGameOver = false;
            balloonIndicatorArrowIndex = 0;
            clownTutorialIndex = 0;

            // Alpha is set to 0 so a later FadeInGameOverScreen starts from fully transparent.
            gameOverScreen.color = new Color(gameOverScreen.color.r, gameOverScreen.color.g, gameOverScreen.color.b, 0f);
            gameOverScreen.enabled = false;

            // Listeners are told about the reset one frame later, through ResetGameAfterDelay, not
            // in this call.
            StartCoroutine(ResetGameAfterDelay());
        }
        private IEnumerator ResetGameAfterDelay()
        {
            yield return null; //wait one frame so the reset of the clown index doesn't cause an error if a clown spawns on the same frame for some reason.
            OnResetGame?.Invoke();
        }
        /// <summary>
        /// Ends the round: clowns are removed from OnResetGame, input is blocked through
        /// isGameOver, the transition is triggered and the task is reported complete through the
        /// TaskPanel base.
        /// </summary>
        private void WinGame()
        {
            for (byte i = 0; i < clowns.Length; i++)
            {
                OnResetGame -= clowns[i].ResetClown;
            }
            isGameOver = true;
            animatedPixelTransition.FakeButtonPressed();
            CompleteTask();
        }
        /// <summary>
        /// Setting the index to the background array length makes UpdateSpriteCycleLocal see it at
        /// or past the last index. With 4 partial sprites, 4 wraps to 0 and OnUpdateSpriteCycle is
        /// raised once.
        /// </summary>
        private void GameOver()
        {
            for (byte i = 0; i < clowns.Length; i++)
            {
                OnResetGame -= clowns[i].ResetClown;
            }
            enviromentCurrentSpriteIndex = (byte)environmentAnimations[(byte)CarnySprites.Background].spritesPartial.Length;
            UpdateSpriteCycleLocal();

            // The load and fire buttons are hidden before the fade starts.
            ToggleAllButtonVisibility(false);

            StartCoroutine(FadeInGameOverScreen());
        }
        #endregion Fixed Update - Loop

        #region Clow Methods

        /// <summary>
        /// index is the clown's slot in clowns. Every case returns, so each event is handled by
        /// exactly one branch.
        /// </summary>
        private void OnClownEvent(CCClown.ClownEvents clownEvent, byte index)
        {
            switch (clownEvent)
            {
                case CCClown.ClownEvents.Despawn:
                    {
                        OnClownDespawn(index);
                        return;
                    }
                case CCClown.ClownEvents.Lose:
                    {
                        // Turns rail indicators 1 and 2 back on only when the cluster has no
                        // active balloons. This is the opposite of the start of OnShootCannon.
                        if (balloonCluster.BalloonsActive == 0)
                        {
                            railIndicators[1].enabled = true;
                            railIndicators[2].enabled = true;
                        }
                        return;
                    }
                case CCClown.ClownEvents.ClownStartedMoving:
                    {
                        // Counts a moving clown and restarts the spawn timer, so the next spawn
                        // waits a full clownSpawnTimerMax.
                        currentNumberOfSpawnedClowns++;
                        UpdateClownSpawnTimer();
                        return;
                    }
                case CCClown.ClownEvents.Kill:
                    {
                        // With downedClownsToWin at 8, the eighth kill shows scoreSprites[8] and
                        // then calls WinGame.
                        downedClowns++;
                        UpdateScore();
                        if (downedClowns >= downedClownsToWin)
                        {
                            WinGame();
                        }
                        return;
                    }
                case CCClown.ClownEvents.ClownPopped:
                    {
                        PopBalloons((CCClown)clowns[index]);
                        return;
                    }
                default:
                    {
                        return;
                    }
            }
        }
        /// <summary>
        /// Restarts the spawn delay at clownSpawnTimerMax. SpawnClown needs the timer at 0.
        /// </summary>
        private void UpdateClownSpawnTimer()
        {
            clownSpawnTimer = clownSpawnTimerMax;
        }
        /// <summary>
        /// A clown is called only when all three conditions hold: the timer has run out, an idle
        /// index exists and the moving-clown cap has not been reached.
        /// </summary>
        private void SpawnClown()
        {
            if (clownSpawnTimer <= 0
                && idleClownsIndices.Count > 0
                && currentNumberOfSpawnedClowns < maxNumberOfSpawnedClowns)
            {
                //find a clown to spawn.
                Clown_IO.CallClown(clowns[idleClownsIndices[GetRandomIntegerRange(0, idleClownsIndices.Count)]]);

                PlaySfx("CC_Clown_Spawned");
            }
        }
        /// <summary>
        /// Frees a moving slot, returns the clown to the idle list and restarts the spawn delay.
        /// </summary>
        private void OnClownDespawn(byte index)
        {
            currentNumberOfSpawnedClowns--;
            //will need to change this if the number of clownSpawnPositions goes above 255 - more likely will be that byte will not be used for indexes due to this issue.
            idleClownsIndices.Add((byte)Array.IndexOf(clowns, clowns[index]));
            UpdateClownSpawnTimer();
        }

        #endregion Clow Methods

        #region Carny Cart Methods

        /// <summary>
        /// Only when no balloons are active are rail indicators 1 and 2 switched off.
        /// OnClownEvent's Lose case switches them back on under the same condition.
        /// </summary>
        private void OnShootCannon(byte numberOfGreenBombs, byte numberOfPinkBombs)
        {
            if (balloonCluster.BalloonsActive == 0)
            {
                railIndicators[1].enabled = false;
                railIndicators[2].enabled = false;
            }
            // The targeted IDs are copied into a local array, and the loop reads that snapshot.
            byte[] shootClownIDs = new byte[cart.TargetedClownsCount];
            cart.TargetedClowns.CopyTo(shootClownIDs, 0);
            //Since I'm not nullifying the clownID when a clown scores, I need to only appy values that are recent.
            for (byte i = 0; i < shootClownIDs.Length; i++)
            {
                // The loop returns, instead of skipping, on the first ID that is 254 or fails the
                // balloon check, so later targets in the snapshot are not processed. For example,
                // with green targeted and 2 green bombs, a clown holding 2 balloons passes and one
                // holding 1 ends the shot.
                if (shootClownIDs[i] == 254
                    || CheckBalloonValues(shootClownIDs[i], numberOfGreenBombs, numberOfPinkBombs))// is equal to 254 whenever the clown has scored.
                {
                    // An ID of 255 plays the miss sound before returning.
                    if (shootClownIDs[i] == 255)
                        PlaySfx("CC_ClownMiss");
                    return;
                }

                if (clowns[shootClownIDs[i]].CurrentBalloonCount == 0)
                {
                    return;
                }
                // ReleaseBalloon deactivates the clown and lowers its balloon count before Pop and
                // the hurt call run.
                ReleaseBalloon((CCClown)clowns[shootClownIDs[i]]);
                clowns[shootClownIDs[i]].Pop();
                
                // This looks the clown up again by ClownID, not by array slot, so the two must
                // agree.
                OnShotSuccess(clowns[shootClownIDs[i]].ClownID);
            }
        }
        /// <summary>
        /// Hurts the clown, nudges listeners with a half sprite cycle and plays the hit sound at
        /// volume 2.
        /// </summary>
        private void OnShotSuccess(byte clownID)
        {
            OnUpdateHalfSpriteCycle?.Invoke();
            clowns[clownID].Hurt();
            PlaySfx("CC_ClownShot", 2f);
        }

        /// <summary>
        /// Returns the first clown in array order that is active, in the cart and aimed at this
        /// cart position. 254 means no clown was found, the same value OnShootCannon treats as no
        /// target.
        /// </summary>
        private byte CheckForClown(CartPositions cartPosition)
        {
            for (byte i = 0; i < clowns.Length; i++)
            {
                if (clowns[i].IsActive
                    && clowns[i].TargetedCartPosition == cartPosition
                    && clowns[i].CurrentClownState == Clown_IO.ClownState.InCart)
                {
                    return i;
                }
            }

            return 254;
        }

        /// <summary>
        /// Collects clowns in the cart whether or not they are active. There must be at least one,
        /// because indexing an empty list throws.
        /// </summary>
        private byte GetRandomClown()
        {
            List<byte> elligibleClowns = new List<byte>(0);
            for (byte i = 0; i < clowns.Length; i++)
            {
                if (clowns[i].CurrentClownState == Clown_IO.ClownState.InCart)
                {
                    elligibleClowns.Add(i);
                }
            }

            return elligibleClowns[GetRandomIntegerRange(0, elligibleClowns.Count)];
        }

        /// <summary>
        /// True when the balloon count meets or beats the section's threshold. For example, with
        /// RedSectionBalloons at 3, a count of 2 returns false and 3 returns true. An unknown
        /// section returns false.
        /// </summary>
        public bool CheckForBalloonValue(CCCart.CartSections cartSection, byte currentNumberOfBalloons)
        {
            switch (cartSection)
            {
                case CCCart.CartSections.Red:
                    {
                        if (currentNumberOfBalloons < cart.RedSectionBalloons)
                            return false;
                        return true;
                    }
                case CCCart.CartSections.Yellow:
                    {
                        if (currentNumberOfBalloons < cart.YellowSectionBalloons)
                            return false;
                        return true;
                    }
                case CCCart.CartSections.Blue:
                    {
                        if (currentNumberOfBalloons < cart.BlueSectionBalloons)
                            return false;
                        return true;
                    }
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns true when the clown does not match the loaded bombs, and OnShootCannon then
        /// stops. With pink targeted, a clown with fewer balloons than the pink bombs fails.
        /// Otherwise the count must equal the green bombs exactly, so 3 balloons against 2 green
        /// bombs fails.
        /// </summary>
        private bool CheckBalloonValues(byte clownID, byte numberOfGreenBombs, byte numberOfPinkBombs)
        {
            if (cart.TargetedColour == BalloonColours.Pink)
            {
                if (clowns[clownID].CurrentBalloonCount < numberOfPinkBombs)
                    return true;
            }
            else
            {
                if (clowns[clownID].CurrentBalloonCount != numberOfGreenBombs)
                    return true;// this flow is needed since a cannon might call multiple times, this will catch if it's on the same clown and jump back.
            }

            return false;
        }
        #endregion Carny Cart Methods

        #region Score - Sprite - Completion

        /// <summary>
        /// Marks the clown inactive and removes one of its balloons, then refreshes its balloon
        /// sprite.
        /// </summary>
        private void ReleaseBalloon(CCClown clown)
        {
            clown.IsActive = false;
            clown.CurrentBalloonCount--;
            clown.SetBalloonSprite(); //no activeIndex needed since this method is not based on the SpriteArray struct
        }
        private void PopBalloons(CCClown clown)
        {
            // Unity's integer Random.Range excludes the upper bound, so the frame is a valid index
            // into the colour's popped sprites.
            byte tmpIndex = (byte)UnityEngine.Random.Range(0, balloonPoppedSprites[clown.BalloonColor].sprites.Length);

            PlaySfx("CC_Balloon_Pop");
            // The pop effect is placed 65 units above the clown's position. The same frame index
            // is then shown on the cluster image of that colour.
            balloonCluster.PopEffect(clown.BalloonColor, new Vector3(clown.Position.x, clown.Position.y + 65f, 0f), tmpIndex);

            switch (clown.BalloonColor)
            {
                case BalloonColours.Orange:
                    {
                        balloonCluster.OrangeImage.sprite = balloonPoppedSprites[BalloonColours.Orange].sprites[tmpIndex];
                        break;
                    }
                case BalloonColours.Purple:
                    {
                        balloonCluster.PurpleImage.sprite = balloonPoppedSprites[BalloonColours.Purple].sprites[tmpIndex];
                        break;
                    }
                case BalloonColours.Pink:
                    {
                        balloonCluster.PinkImage.sprite = balloonPoppedSprites[BalloonColours.Pink].sprites[tmpIndex];
                        break;
                    }
                case BalloonColours.Green:
                    {
                        balloonCluster.GreenImage.sprite = balloonPoppedSprites[BalloonColours.Green].sprites[tmpIndex];
                        break;
                    }
                default:
                    {
                        return;
                    }
            }
        }
        /// <summary>
        /// Shows the score sprite for the current kill count. Because it runs before the win check,
        /// the final count must also have a sprite.
        /// </summary>
        private void UpdateScore()
        {
            scoreImage.sprite = scoreSprites[downedClowns];
        }

        #endregion Score - Sprite - Completion

        #region Sprite Cycles

        /// <summary>
        /// Counts up each call. At framesBetweenSpriteSwap it fires a step and resets to 0, so the
        /// counter runs 0..N, giving N + 1 calls per step.
        /// </summary>
        private void UpdateSpriteCycleTimer()
        {
            if (currentFramesOnSprite >= framesBetweenSpriteSwap)
            {
                UpdateSpriteCycleLocal();
                currentFramesOnSprite = 0;
            }
            else
            {
                currentFramesOnSprite++;
            }
        }

        /// <summary>
        /// Listeners are told first. The environment index then wraps from the last background
        /// frame to 0, so with 4 frames it runs 0, 1, 2, 3, 0.
        /// </summary>
        private void UpdateSpriteCycleLocal()
        {
            OnUpdateSpriteCycle?.Invoke();

            if (enviromentCurrentSpriteIndex >= environmentAnimations[(byte)CarnySprites.Background].spritesPartial.Length - 1)
            {
                enviromentCurrentSpriteIndex = 0;
            }
            else
            {
                enviromentCurrentSpriteIndex++;
            }
        }
        /// <summary>
        /// Exits at once if the attendant has no moving sprites. Otherwise it waits a frame,
        /// advances idleSpriteIndex, wrapping from the last idle sprite to 0, refreshes the
        /// attendant and pauses 0.35 seconds, looping until stopped.
        /// </summary>
        public IEnumerator WaitAnimationCycle()
        {
            while (true)
            {
                if (attendant.movingSprites.Length == 0)
                    yield break;
                yield return null;

                if (attendant.idleSpriteIndex >= attendant.idleSprites.Length - 1)
                {
                    attendant.idleSpriteIndex = 0;
                }
                else
                {
                    attendant.idleSpriteIndex++;
                }
                AttendantUpdateSprite();
                yield return new WaitForSeconds(.35f);
            }
        }
        /// <summary>
        /// The sprite shown comes from movingSprites at the index of lastCartPosition.
        /// </summary>
        private void AttendantUpdateSprite()
        {
            attendant.image.sprite = attendant.movingSprites[(int)lastCartPosition];
        }
        /// <summary>
        /// Only changes the sprite when the position's index fits inside movingSprites. Otherwise
        /// the current sprite stays.
        /// </summary>
        private void AttendantSetDirectionSprite(CartPositions newCartPosition)
        {
            // The attendant turns to where the cart went.
            if ((int)newCartPosition < attendant.movingSprites.Length)
                attendant.image.sprite = attendant.movingSprites[(int)newCartPosition];
        }

        /// <summary>
        /// Shows the image and raises alpha by 0.01 per frame, so a fade from 0 takes about 100
        /// frames. It stops once alpha reaches 1.
        /// </summary>
        private IEnumerator FadeInGameOverScreen()
        {
            gameOverScreen.enabled = true;
            while (gameOverScreen.color.a < 1)
            {
                gameOverScreen.color = new Color(gameOverScreen.color.r, gameOverScreen.color.g, gameOverScreen.color.b, gameOverScreen.color.a + .01f);
                yield return null;
            }
        }
        #endregion Sprite Cycles

        #region Event - Input - Gamepad - Button Selection

        /// <summary>
        /// Records the position for later attendant updates, plays the move sound and turns the
        /// attendant at once.
        /// </summary>
        private void OnMoveCart(CartPositions position)
        {
            lastCartPosition = position;
            PlaySfx("SuitcaseWhoosh");
            AttendantSetDirectionSprite(position);
        }
        /// <summary>
        /// Before loading, checks the balloons already in the cluster against the requested total.
        /// With none active, rail indicator 2 is turned on. With fewer active than requested, the
        /// cluster is cleared, the buttons are reset and nothing is loaded. Otherwise indicator 2
        /// turns on when the first active balloon is out of range.
        /// </summary>
        private void OnLoadCannon(byte numberOfGreenBombs, byte numberOfPinkBombs)
        {
            if (balloonCluster.ActiveBalloonsArray.Count == 0)
            {
                railIndicators[2].enabled = true;
            }
            else
            {
                if (balloonCluster.ActiveBalloonsArray.Count < numberOfGreenBombs + numberOfPinkBombs)
                {
                    railIndicators[2].enabled = false;
                    balloonCluster.ClearBalloonCluster();
                    ResetButtons();
                    return;
                }
                else
                {
                    if (CheckIfIndicatorOutOfRange(balloonCluster.ActiveBalloonsArray[0]))
                    {
                        railIndicators[2].enabled = true;
                    }
                }
            }
            // The cannon count starts from 0 on every load. Each colour adds its bombs only when
            // the cart reports eligible values for that number.
            cart.CannonBalloonCount = 0;
            if (numberOfGreenBombs > 0)
            {
                byte[] numberOfCurrentBalloonsAvailableToPurchase = cart.CheckElligibleBalloonValues(numberOfGreenBombs);
                if (numberOfCurrentBalloonsAvailableToPurchase.Length > 0)
                {
                    cart.CannonBalloonCount += numberOfGreenBombs;

                    if (balloonCluster.ActiveBalloonsArray.Count > 0)
                    {
                        // The first active balloon decides the targeted colour. Rail indicator 3
                        // turns on when that balloon is not green. With an empty cluster, green is
                        // targeted.
                        cart.TargetedColour = balloonCluster.ActiveBalloonsArray[0].BalloonColour;
                        if (balloonCluster.ActiveBalloonsArray[0].BalloonColour != BalloonColours.Green)
                        {
                            railIndicators[3].enabled = true;
                        }
                    }
                    else
                    {
                        cart.TargetedColour = BalloonColours.Green;
                    }

                    PlaySfx("Arcade_Cannon_Charge", 1.5f);

                    // Orange counts of 3, 2 and 1 set arrow index 0, 1 and 2 and sine amplitude 2,
                    // 3 and 4. Fewer remaining balloons give a stronger wobble. The purple block
                    // below runs after this one and overwrites the arrow index when it matches.
                    switch (balloonCluster.OrangeBalloonCount)
                    {
                        case 3:
                            {
                                balloonIndicatorArrowIndex = 0;
                                balloonCluster.OrangeSineWave.sinAmp = 2f;
                                break;
                            }
                        case 2:
                            {
                                balloonIndicatorArrowIndex = 1;
                                balloonCluster.OrangeSineWave.sinAmp = 3f;
                                break;
                            }

                        case 1:
                            {
                                balloonIndicatorArrowIndex = 2;
                                balloonCluster.OrangeSineWave.sinAmp = 4f;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    switch (balloonCluster.PurpleBalloonCount)
                    {
                        case 3:
                            {
                                balloonIndicatorArrowIndex = 3;
                                balloonCluster.PurpleSineWave.sinAmp = 2f;
                                break;
                            }
                        case 2:
                            {
                                balloonIndicatorArrowIndex = 4;
                                balloonCluster.PurpleSineWave.sinAmp = 3f;
                                break;
                            }
                        case 1:
                            {
                                balloonIndicatorArrowIndex = 5;
                                balloonCluster.PurpleSineWave.sinAmp = 4f;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    balloonCluster.AddBalloons(BalloonColours.Green, numberOfGreenBombs);
                }
            }
            // The pink block runs after the green one, so when both are loaded, its targeted
            // colour and arrow index are the ones that stay. For example, 1 green and 1 pink bomb
            // with an empty cluster end with pink targeted and CannonBalloonCount 2.
            if (numberOfPinkBombs > 0)
            {
                byte[] numberOfCurrentBalloonsAvailableToPurchase = cart.CheckElligibleBalloonValues(numberOfPinkBombs);
                if (numberOfCurrentBalloonsAvailableToPurchase.Length > 0)
                {
                    cart.CannonBalloonCount += numberOfPinkBombs;

                    if (balloonCluster.ActiveBalloonsArray.Count > 0)
                    {
                        cart.TargetedColour = balloonCluster.ActiveBalloonsArray[0].BalloonColour;
                        if (balloonCluster.ActiveBalloonsArray[0].BalloonColour != BalloonColours.Pink)
                        {
                            railIndicators[3].enabled = true;
                        }
                    }
                    else
                    {
                        cart.TargetedColour = BalloonColours.Pink;
                    }

                    PlaySfx("Arcade_Cannon_Charge", 3f);

                    switch (balloonCluster.PinkBalloonCount)
                    {
                        case 3:
                            {
                                balloonIndicatorArrowIndex = 6;
                                balloonCluster.PinkSineWave.sinAmp = 2f;
                                break;
                            }
                        case 2:
                            {
                                balloonIndicatorArrowIndex = 7;
                                balloonCluster.PinkSineWave.sinAmp = 3f;
                                break;
                            }
                        case 1:
                            {
                                balloonIndicatorArrowIndex = 8;
                                balloonCluster.PinkSineWave.sinAmp = 4f;
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                    balloonCluster.AddBalloons(BalloonColours.Pink, numberOfPinkBombs);
                }
            }
        }

        /// <summary>
        /// True unless the indicator's x lies strictly within 8 units of the balloon's rail
        /// position. With a rail x of 100, an x of 92 or 108 counts as out of range and 95 does
        /// not.
        /// </summary>
        private bool CheckIfIndicatorOutOfRange(CCBalloonCluster.BalloonInfoArray balloonInfoArray)
        {
            if ((railIndicators[2].rectTransform.localPosition.x <= balloonInfoArray.RailXPosition - 8
                || railIndicators[2].rectTransform.localPosition.x >= balloonInfoArray.RailXPosition + 8))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the target back to green and every load button back to full scale. Null dictionary
        /// entries are skipped.
        /// </summary>
        private void ResetButtons()
        {
            cart.TargetedColour = BalloonColours.Green;
            foreach (Image loadBombButton in loadBombButtons.Values)
            {
                if (loadBombButton == null)
                {
                    continue;
                }
                loadBombButton.rectTransform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Stops any running highlight before starting a new one, so two coroutines never drive
        /// button scales at the same time.
        /// </summary>
        private void HighlightButton(Image highlightButton)
        {
            if (highlightButtonCoroutine != null)
                StopCoroutine(highlightButtonCoroutine);
            highlightButtonCoroutine = StartCoroutine(HighlightButtonCoroutine(highlightButton));
        }
        /// <summary>
        /// Pulses the button twice: it shrinks to 0.8, grows back, snaps to exactly 1 and counts a
        /// pulse, then stops after the second.
        /// </summary>
        private IEnumerator HighlightButtonCoroutine(Image button)
        {
            bool hasScaledDown = false;
            byte count = 0;
            while (count < 2)
            {
                if (hasScaledDown)
                {
                    button.rectTransform.localScale = button.rectTransform.localScale + (Vector3.one * buttonHighlightScaleFactor);
                    if (button.rectTransform.localScale.x >= 1){
                        button.rectTransform.localScale = Vector3.one;
                        hasScaledDown = false;
                        count++;
                    }
                }
                else
                {
                    button.rectTransform.localScale = button.rectTransform.localScale - (Vector3.one * buttonHighlightScaleFactor);
                    if (button.rectTransform.localScale.x <= .8f){
                        button.rectTransform.localScale = Vector3.one * .8f;
                        hasScaledDown = true;
                    }
                }
                yield return null;
            }
        }
        /// <summary>
        /// Turns the images of every load button and the fire button on or off together.
        /// </summary>
        private void ToggleAllButtonVisibility(bool newActive)
        {
            foreach (Image loadBombButton in loadBombButtons.Values)
            {
                    loadBombButton.enabled = newActive;
            }
            fireButton.enabled = newActive;
        }

        /// <summary>
        /// Moves the cart one step left. On the first move of the tutorial, the orange load button
        /// is highlighted.
        /// </summary>
        private void LeftShoulderClicked(InputAction.CallbackContext input)
        {
            if (isGameOver)
                return;

            cart.Move(-1);
            if (clownTutorialIndex == 0)
            {
                HighlightButton(loadBombButtons[BalloonColours.Orange]);
                clownTutorialIndex++;
            }


            // Button scales and the green target are reset after every move.
            ResetButtons();
        }

        /// <summary>
        /// Moves the cart one step right, with the same tutorial and button handling as the left
        /// shoulder.
        /// </summary>
        private void RightShoulderClicked(InputAction.CallbackContext input)
        {
            if (isGameOver)
                return;

            cart.Move(1);
            if (clownTutorialIndex == 0)
            {
                HighlightButton(loadBombButtons[BalloonColours.Orange]);
                clownTutorialIndex++;
            }

            ResetButtons();
        }

        /// <summary>
        /// The sprite-cycle event is raised before the game-over check, so Use still animates
        /// listeners after the game ends.
        /// </summary>
        private void UseClicked(InputAction.CallbackContext input)
        {
            OnUpdateSpriteCycle?.Invoke();

            if (isGameOver)
                return;

            // An empty cannon returns before ActivateCannon, so no shot and no miss happen.
            if (cart.CannonBalloonCount == 0)
                return;//manual check to avoid the miss.

            cart.ActivateCannon();
            PlaySfx("Arcade_Cannon_Fire");

            // Advances the tutorial from step 1 to 2 on the first real shot.
            if (clownTutorialIndex == 1)
            {
                HighlightButton(loadBombButtons[BalloonColours.Orange]);
                clownTutorialIndex++;
            }


            ResetButtons();

            // After firing, the icon of every active balloon is hidden.
            if (balloonCluster.ActiveBalloonsArray.Count != 0)
            {
                for (byte i = 0; i < balloonCluster.ActiveBalloonsArray.Count; i++)
                {
                    balloonCluster.ActiveBalloonsArray[i].BalloonIconImage.gameObject.SetActive(false);
                }
            }
        }
        #region gamepad logic
        /// <summary>
        /// With throwIfNotFound set to false, Unity's lookups return null instead of throwing, so a
        /// missing map or action shows up as a null field later.
        /// </summary>
        private void GamepadOnAwake()
        {
            InputActionMap gameplayActions = playerInput.actions.FindActionMap("CarnyCommandIO", false);
            {
                //Horizontal
                leftShoulderAction = gameplayActions.FindAction("LeftShoulder", false);
                rightShoulderAction = gameplayActions.FindAction("RightShoulder", false);
                useAction = gameplayActions.FindAction("Use", false);
            }
        }

        private void GamepadOnEnable()
        {

            // The action map is looked up again so it can be enabled as a whole.
            InputActionMap gameplayActions = playerInput.actions.FindActionMap("CarnyCommandIO", false);
            {
                // These handlers are replaced on each enable, and ResetGameLocal calls this as well.
                leftShoulderAction.performed -= LeftShoulderClicked;
                rightShoulderAction.performed -= RightShoulderClicked;
                useAction.performed -= UseClicked;
                leftShoulderAction.performed += LeftShoulderClicked;
                rightShoulderAction.performed += RightShoulderClicked;
                useAction.performed += UseClicked;

                // Enabling the map lets all three actions raise their performed callbacks.
                gameplayActions.Enable();

            }
        }
        /// <summary>
        /// Unhooks the same three handlers that GamepadOnEnable adds and disables the whole map.
        /// </summary>
        private void GamepadOnDisable()
        {
            InputActionMap gameplayActions = playerInput.actions.FindActionMap("CarnyCommandIO", false);
            {
                leftShoulderAction.performed -= LeftShoulderClicked;
                rightShoulderAction.performed -= RightShoulderClicked;
                useAction.performed -= UseClicked;
                gameplayActions.Disable();
            }
        }
        #endregion gamepad logic
        #endregion Input

        #region Public Methods

        /// <summary>
        /// With no SFX group assigned, a coloured debug line is printed instead of a sound.
        /// </summary>
        public void PlaySfx(string ID, float volume = 1f)
        {
            if (sfx == null)
            { print("<color=green>PlaySFX!</color>"); return; }
            else
                sfx.PlaySoundLocal(ID, volume);
        }

        /// <summary>
        /// returns a float value representing how large the indicators should be compared to their base size due to the canvas scaling.
        /// </summary>
        public float GetCanvasScale()
        {
            // Reads only the x axis of the parent canvas scale.
            return parentCanvas.transform.localScale.x;
        }

        /// <summary>
        /// given a time, which should never exceed 1.0f, will return a float based on the height multiplier to where the clown should be.
        /// </summary>
        public float GetClownShotdownCurveValue(float time)
        {
            return clownShotdownCurve.Evaluate(time);
        }

        /// <summary>
        /// Returns the same flag as GetIsGameOver, which WinGame sets to true.
        /// </summary>
        public bool CheckForGameWin()
        {
            return isGameOver;
        }

        public CCCart GetCart()
        {
            return cart;
        }

        /// <summary>
        /// Exposes the environment frame counter, which runs from 0 to framesBetweenSpriteSwap.
        /// </summary>
        public byte GetCurrentFramesOnSprite()
        {
            return currentFramesOnSprite;
        }

        public short GetGroundHeight()
        {
            return groundHeight;
        }
        public short GetFrameTop()
        {
            return frameTop;
        }
        public short GetFrameBottom()
        {
            return frameBottom;
        }

        public bool GetIsGameOver()
        {
            return isGameOver;
        }


        public CCBalloonCluster GetBalloonCluster()
        {
            return balloonCluster;
        }

        /// <summary>
        /// Returns a sprite from the arrays Awake loaded. The index must stay below the count from
        /// GetBalloonFullSpriteCount.
        /// </summary>
        public Sprite GetBalloonFullSprite(BalloonColours colour, byte index)
        {
            return balloonFullSprites[colour].sprites[index];
        }
        public int GetBalloonFullSpriteCount(BalloonColours colour)
        {
            return balloonFullSprites[colour].sprites.Length;
        }

        /// <summary>
        /// Returns a sprite from the popped sets loaded in Awake. The index must stay below
        /// GetBalloonPoppedSpriteCount.
        /// </summary>
        public Sprite GetBalloonPoppedSprite(BalloonColours colour, byte index)
        {
            return balloonPoppedSprites[colour].sprites[index];
        }
        public int GetBalloonPoppedSpriteCount(BalloonColours colour)
        {
            return balloonPoppedSprites[colour].sprites.Length;
        }

        /// <summary>
        /// Returns one of the string sprites loaded in Awake. The index must be below
        /// GetBalloonRopeSpriteCount.
        /// </summary>
        public Sprite GetBalloonRopeSprite(byte index)
        {
            return balloonStringSprites[index];
        }
        public int GetBalloonRopeSpriteCount()
        {
            return balloonStringSprites.Length;
        }

        #endregion Public Methods
    }
}
