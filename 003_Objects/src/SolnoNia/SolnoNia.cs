/*
 * Runs the SolnoNia maze arcade panel. It loads level prefabs in turn, spawns and pauses the
 * player and AI agents, and keeps the score, timer, joystick and mask UI laid out around the
 * level. Each FixedUpdate reads keyboard, arcade or on-screen joystick input, snaps it to one axis
 * and passes it to the player. The player is then started or stopped, and the AIs resumed or
 * paused with it. A pixel transition plays in reverse when the panel opens. When it finishes, it
 * plays forward and schedules NextLevel. Level-end events from the player lead to the next level
 * or to TryHighFive.
 */
using Prefabs.UI.Task_Panels.Arcade;
using Prefabs.UI.Task_Panels.Common;
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace SolnoNia
{
    public partial class SolnoNia : TaskPanel
    {
        #region Behaviour

        /// <summary>
        /// Setting the score writes the number straight into scoreText; OnScoreIncreased is where
        /// it gets set.
        /// </summary>
        private int score { get => 0; set => scoreText.text = value.ToString(); }

        #endregion
        #region MonoBehaviour

        protected override void Awake()
        {
            HandleCursors();
        }
        private void OnDestroy()
        {
            // Stops a pending DelayedLoad so LoadElements does not run after the panel is gone.
            if (DelayedLoadCO != null) StopCoroutine(DelayedLoadCO);
        }
        protected override void OnEnable()
        {
            // On each enable of a transitionable panel, the first-input flag is cleared and the
            // reverse transition starts; its finish handler then schedules NextLevel.
            if (transition != null)
            {
                if (IsTransitionable)
                {
                    hadFirstInput = false;
                    transition.gameObject.SetActive(true);
                    transition.On_ReverseTransitionAnimationFinished += OnReverseTransitionAnimationFinished;
                    transition.PlayReverse(true);
                    isInTransition = true;
                }
            }
        }
        private void OnDisable()
        {
            // Detaches this panel from the player's and the transition's events so disabled panels
            // no longer react to them.
            player.On_LevelEnded -= OnLevelEnded;
            player.On_ScoreIncreased -= OnScoreIncreased;
            player.On_TimerChanged -= OnTimerChanged;
            if (transition != null)
            {
                transition.On_TransitionAnimationFinished -= OnReverseTransitionAnimationFinished;
                transition.On_ReverseTransitionAnimationFinished -= OnTransitionAnimationFinished;
                transition.On_TransitionAnimationFinished -= OnTransitionAnimationFinished;
                transition.On_ReverseTransitionAnimationFinished -= OnReverseTransitionAnimationFinished;
            }
        }
        private void Close()
        {
            gameObject.SetActive(false);
        }
        #endregion

        #region BetterMethodes

        /// <summary>
        /// Waits one second and then builds the level; NextLevel(true) starts it and keeps the
        /// handle in DelayedLoadCO.
        /// </summary>
        private IEnumerator DelayedLoad()
        {
            yield return new WaitForSeconds(1f);
            LoadElements();
        }
        /// <summary>
        /// Loads a new level
        /// </summary>
        private void LoadElements()
        {
            // Destroy old level instance
            if (player != null)
            {
                player.Destroy();
            }
            foreach (SolnoNia_AgentAI aI in AIs)
            {
                if (aI != null)
                {
                    aI.Destroy();
                }
            }
            // A negative start score is clamped to zero, so the shown score (internal minus start)
            // never counts from below zero.
            if (scoreOnStartLevel < 0) scoreOnStartLevel = 0;

            // Create a new level instance
            currentLevel = Instantiate(levels[currentLevelIndex], player.transform.parent);
            // Spawn agents (ghosts and player)
            player.Spawn();
            // The new level is parented under the player's parent, which is the same set of
            // children that Update averages to place the UI.
            foreach (SolnoNia_AgentAI aI in AIs)
            {
                aI.Spawn();
            }
        }
        /// <summary>
        /// Advances to the next level prefab, wrapping around. With delayLoad the old level object
        /// is kept and the build happens after one second; otherwise it is built now and every
        /// agent is paused.
        /// </summary>
        private void NextLevel(bool delayLoad = false)
        {
            // Stop previous level instance
            if (currentLevel != null)
            {
                currentLevel.Reset();
                if (!delayLoad) Destroy(currentLevel.gameObject);

                // Replace Mask so it fit to smaller level
                Vector4 padding = gameMask.padding;
                // Each side grows by one tile rounded to whole units, e.g. padding (10,10,10,10)
                // and 32×32 tiles give 42 on every side; the result goes into
                // additionalRectMaskOffset and the mask's own padding is reset to zero.
                padding.x = padding.x + Mathf.RoundToInt(currentLevel.TileWidth);
                padding.y = padding.y + Mathf.RoundToInt(currentLevel.TileHeight);
                padding.z = padding.z + Mathf.RoundToInt(currentLevel.TileWidth);
                padding.w = padding.w + Mathf.RoundToInt(currentLevel.TileHeight);
                additionalRectMaskOffset = new RectPadding()
                {
                    Top = padding.x,
                    Bottom = padding.y,
                    Right = padding.z,
                    Left = padding.w,
                };
                gameMask.padding = Vector4.zero;
            }
            else
            {
                // With no level loaded yet, the mask is sized once from the first level prefab.
                AdaptUIMaskToLevel();
            }

            // Load new level
            currentLevelIndex = (int)Mathf.Repeat(currentLevelIndex + 1, levels.Length);
            // currentLevelIndex starts at -1, so the first call gives Repeat(0, n) = 0; with three
            // levels, index 2 wraps to Repeat(3, 3) = 0.
            Debug.Log($"LVL index: {currentLevelIndex}");

            // And place causticEffect
            var leveBounds = levels[currentLevelIndex].GetComponent<BoxCollider2D>().bounds;

            // The caustic effect is centred on the next prefab's BoxCollider2D bounds and scaled
            // to their size.
            causticEffect.transform.position = leveBounds.center;
            causticEffect.transform.localScale = leveBounds.size.ConvertToVector3();

            // The delayed path returns early, so the pause calls below only run for an immediate
            // load.
            if (delayLoad)
            {
                DelayedLoadCO = StartCoroutine(DelayedLoad());
                return;
            }
            LoadElements();

            // Without constantMove the player waits paused until input arrives; the AIs are always
            // paused and only resumed by FixedUpdatePlayer.
            if (!constantMove) player.Pause();
            foreach (SolnoNia_AgentAI aI in AIs)
            {
                aI.Pause();
            }
        }
        /// <summary>
        /// Rebuilds the current level index without advancing it, then pauses the agents just as
        /// NextLevel does.
        /// </summary>
        private void ReloadLevel()
        {
            // Stop previous level instance
            if (currentLevel != null)
            {
                currentLevel.Reset();
            }

            // Load new level
            // And place causticEffect
            var leveBounds = levels[currentLevelIndex].GetComponent<BoxCollider2D>().bounds;

            causticEffect.transform.position = leveBounds.center;
            causticEffect.transform.localScale = leveBounds.size.ConvertToVector3();

            LoadElements();

            if (!constantMove) player.Pause();
            foreach (SolnoNia_AgentAI aI in AIs)
            {
                aI.Pause();
            }
        }
        /// <summary>
        /// Resets the level and destroys the agents without loading anything; OnLevelEnded then
        /// schedules what follows.
        /// </summary>
        private void StopLevel()
        {
            // Stop previous level instance
            if (currentLevel != null)
            {
                currentLevel.Reset();
            }

            player.Destroy();

            foreach (SolnoNia_AgentAI aI in AIs)
            {
                if (aI != null)
                {
                    aI.Destroy();
                }
            }
        }

        // ***

        private void Update()
        {
            // **********************
            // Align arcade UI to level
            float lowestY = 9999;
            // UI placement example: children at x 1, 2 and 6 with lowest y -3 put the joystick at
            // (3, -3); score goes to (3 - 0.9, -5.6) and the timer to (3 + 0.9, -5.6).
            float totalX = 0;
            foreach (Transform child in player.transform.parent)
            {
                totalX += child.position.x;
                if (lowestY > child.position.y) lowestY = child.position.y;
            }
            arcadeJoystick.rectTransform.position = new Vector2(totalX / player.transform.parent.childCount, lowestY);
            scoreText.transform.parent.position = new Vector2(totalX / player.transform.parent.childCount - (0.3f * player.transform.parent.childCount), lowestY - 2.6f);
            timerText.transform.parent.position = new Vector2(totalX / player.transform.parent.childCount + (0.3f * player.transform.parent.childCount), lowestY - 2.6f);
            // **********************

            joystick.OnScreenDirection = Direction == EDirection.None ? Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection.None : ConvertStickDirection(Direction);

            // Play Tune ?
            switch (joystick.Direction)
            {
                case Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection.Up:
                case Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection.Down:
                case Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection.Left:
                case Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection.Right:
                    {
                        Debug.LogError($"PIPM: You should specify a proper joystick representation via the Direction property.");
                        break;
                    }
                default:
                    {
                        // hadFirstInput makes the joystick sound play only once until the flag is
                        // set again.
                        if (hadFirstInput)
                        {
                            AudioList.JoystickMoved.Play(JoystickSource);
                            hadFirstInput = false;
                        }
                        break;
                    }
            }

            // Update keeps the transition in step with IsTransitionable: it starts the reverse
            // animation when transitionable, and unsubscribes and hides the transition otherwise.
            if (transition != null)
            {
                if (IsTransitionable)
                {
                    if (!isInTransition)
                    {
                        transition.transform.localPosition = Vector3.zero;
                        transition.gameObject.SetActive(true);
                        transition.On_ReverseTransitionAnimationFinished += OnReverseTransitionAnimationFinished;
                        transition.On_TransitionAnimationFinished += OnTransitionAnimationFinished;
                        transition.PlayReverse(true);
                        isInTransition = true;
                    }
                }
                else
                {
                    if (isInTransition)
                    {
                        transition.On_ReverseTransitionAnimationFinished -= OnReverseTransitionAnimationFinished;
                        transition.On_TransitionAnimationFinished -= OnTransitionAnimationFinished;
                        // Moving the transition down by one screen height takes it out of view
                        // without deactivating it.
                        transition.transform.localPosition = new Vector3(0, -Screen.height, 0);
                        isInTransition = false;
                    }
                }
            }
        }
        /// <summary>
        /// Escape toggles the pause only on the step where the key goes from released to held;
        /// holding it does not toggle again.
        /// </summary>
        private void FixedUpdate()
        {
            // Pause game ?
            if (FormInputData.ActivateEscapeKey && !wasEscapeKeyHeld) isPaused = !isPaused;
            wasEscapeKeyHeld = FormInputData.ActivateEscapeKey;

            // Maps the raw input to a Direction, with horizontal checked first, so (1, 1) becomes
            // Right.
            if (IsUsingNativeInputs(out var _input))
            {
                Direction = _input.x > 0 ? EDirection.Right
                    : _input.x < 0 ? EDirection.Left
                    : _input.y > 0 ? EDirection.Up
                    : _input.y < 0 ? EDirection.Down
                    : EDirection.None;
            }

            // Play Tune ?
            if (_input.sqrMagnitude == 0)
            {
                if (hadFirstInput)
                {
                    AudioList.JoystickMoved.Play(JoystickSource);
                    hadFirstInput = false;
                }
            }

            // Input is ignored while no player exists and is forced to zero during a transition,
            // which stops the agents through FixedUpdatePlayer.
            if (player == null) return;
            if (isInTransition)
            {
                // Put input as 0 if we're not done transitioning
                input = Vector2.zero;
            }
            else
            {
                // Without constantMove, strong input is snapped to one axis, e.g. (0.7, 0.7)
                // rounds x to 1 and becomes (1, 0), and (0.3, -0.95) becomes (0, -1); with
                // constantMove it is normalized instead.
                if (!constantMove && _input.magnitude > 0.9f)
                {
                    if (((int)Mathf.Round(_input.x)) != 0)
                    {
                        _input.x = Mathf.Round(_input.x) * 1f;
                        _input.y = 0;
                    }
                    else
                    {
                        _input.x = 0;
                        _input.y = Mathf.Round(_input.y) * 1f;
                    }
                }
                else if (constantMove) _input.Normalize();

                input = _input;
                FixedUpdatePlayer();
            }
        }
        /// <summary>
        /// The forward transition finishing means the panel is leaving, so completion of the task
        /// is attempted.
        /// </summary>
        private void OnTransitionAnimationFinished()
        {
            TryCompleteTheTask();
        }
        /// <summary>
        /// Unhooks both handlers first so later animations do not trigger them again, then plays
        /// the transition forward.
        /// </summary>
        private void OnReverseTransitionAnimationFinished()
        {
            if (transition != null)
            {
                transition.On_ReverseTransitionAnimationFinished -= OnReverseTransitionAnimationFinished;
                transition.On_TransitionAnimationFinished -= OnTransitionAnimationFinished;
                transition.PlayReverse(false);
            }
            Invoke(nameof(NextLevel), 4f);
        }
        private void OnLevelEnded(bool _hasWon)
        {
            StopLevel();
            // A win with ifLoseRestartTheGame loads the next level after 3 s, and a win without it
            // after 0.5 s. A loss calls TryHighFive after 0.5 s.
            Invoke(_hasWon ? nameof(NextLevel) : nameof(TryHighFive), _hasWon && ifLoseRestartTheGame ? 3f : 0.5f);
        }
        private void OnScoreIncreased(int _addScore)
        {
            internalScore += _addScore;
            // The shown score is relative to the level start, e.g. internal 120 + 10 = 130 with
            // start 100 shows 30.
            score = internalScore - scoreOnStartLevel;
            AudioList.PacManPoint.Play(ScoreAndTimerSource);
        }
        private void OnTimerChanged(int _remainingTime)
        {
            Debug.Log($"Timer change: {_remainingTime}");
            timerText.text = _remainingTime.ToString();
        }
        #endregion

        #region SmallMethods
        /// <summary>
        /// Adapts ui mask to the current level
        /// </summary>
        private void AdaptUIMaskToLevel()
        {
            // We instnatiate a level in order to get its bounding box 
            SolnoNia_Level level = Instantiate(levels[0]);
            // Calculate level rect size
            Bounds bounds = level.GetComponent<BoxCollider2D>().bounds;

            // The level's world bounds are turned into UI pixels using the parent CanvasScaler's
            // reference pixels per unit and scale factor.
            CanvasScaler canvasScaler = GetComponentInParent<CanvasScaler>();
            float pixelsPerUnit = canvasScaler.referencePixelsPerUnit;
            Vector2 matchWidthOrHeight = new Vector2(1 - canvasScaler.matchWidthOrHeight, canvasScaler.matchWidthOrHeight);
            // Width and height scales are lerped between 1920×1080 and the real screen by the
            // canvas match weight, then compared to those same reference sizes.
            float inverseLerpScreenSize = Mathf.Lerp(1920, Screen.width, matchWidthOrHeight.x);
            double heightScale = (double)Mathf.Lerp(1080, Screen.height, matchWidthOrHeight.y) / 1080.0;
            double widthScale = (double)inverseLerpScreenSize / 1920.0;

            bounds.size = (Vector2)bounds.size * (float)(widthScale - heightScale);

            float unit = canvasScaler.scaleFactor / canvasScaler.referencePixelsPerUnit;
            Vector2 size = total2dPos(bounds.size * pixelsPerUnit * unit);
            Vector2 offset = (size * new Vector2(-0.5f, 1) + additionalRectMaskOffset.TopLeftOffset);
            gameMask.rectTransform.sizeDelta = rootRectTransform.sizeDelta;
            gameMask.rectTransform.anchoredPosition = offset;
            gameMask.rectTransform.position = gameMask.rectTransform.position;
            // Right and top padding scale with the mask size by how far the transition's Arcade
            // rect sits from 1 on each axis.
            gameMask.padding = new Vector4(0, 0, gameMask.rectTransform.sizeDelta.x * (1 - transition.Arcade.rectTransform.position.x), gameMask.rectTransform.sizeDelta.y * (1 - transition.Arcade.rectTransform.position.y));
            gameMask.rectTransform.localPosition = new Vector3(gameMask.rectTransform.localPosition.x, gameMask.rectTransform.localPosition.y, 0);
            // The level instance exists only to read its bounds and is destroyed right after, so
            // levels must hold at least one prefab.
            Destroy(level.gameObject);
        }
        #endregion

        #region AlmostSubscribtions

        #region fields

        [Header("Resetter")]
        [SerializeField] private BriraVexShaderAnimation causticEffect;
        #endregion

        #endregion

        #region Everything else

        #region fields

        // **********************
        [Separator("Refs", true)]
        // **********************
        [Header("Masking using UI")]
        [SerializeField] private RectTransform rootRectTransform;
        /// <summary>
        /// RectMask2D that clips the level; NextLevel and AdaptUIMaskToLevel both rewrite its
        /// padding and position.
        /// </summary>
        [SerializeField] private RectMask2D gameMask;
        /// <summary>
        /// Extra offset added to the mask's top-left corner, overwritten in NextLevel with the
        /// grown padding.
        /// </summary>
        [SerializeField] private RectPadding additionalRectMaskOffset;

        // **********************
        [Header("General")]
        // **********************
        [SerializeField] private AnimatedPixelTransition transition;
        [SerializeField] private ArcadeJoyStick_IO arcadeJoystick;
        [SerializeField] private bool useKeyboardAnytime = false;
        [SerializeField] private SolnoNia_AgentPlayer player;
        /// <summary>
        /// Destroyed, spawned, paused and played alongside the player; LoadElements and StopLevel
        /// skip null entries.
        /// </summary>
        [SerializeField] private SolnoNia_AgentAI[] AIs;
        [SerializeField] private SolnoNia_PixelText scoreText;
        [SerializeField] private SolnoNia_PixelText timerText;
        [SerializeField] private FastSFXGroup sfx;

        // **********************
        [Header("Tweaks")]
        // **********************
        [SerializeField] private bool ifLoseRestartTheGame = true;
        [SerializeField] private bool useTransitionScreenOnGameRestart = false;
        /// <summary>
        /// When set, input is normalized and the player is not paused after a level loads.
        /// </summary>
        [SerializeField] private bool constantMove = false;
        /// <summary>
        /// When set, FixedUpdatePlayer drops input that would turn or reverse the player's current
        /// direction.
        /// </summary>
        [SerializeField] private bool ignoreWrongMove = false;

        // **********************
        // Levels
        // **********************
        [SerializeField] private SolnoNia_Level[] levels;
        /// <summary>
        /// Subtracted from internalScore to get the shown score.
        /// </summary>
        private int scoreOnStartLevel;
        private int internalScore = 0;
        /// <summary>
        /// Starts at -1 so the first NextLevel lands on index 0.
        /// </summary>
        private int currentLevelIndex = -1;
        private SolnoNia_Level currentLevel = null;

        // **********************
        private Vector2 lastInput = Vector2.zero;
        private Vector2 input = Vector2.zero;
        /// <summary>
        /// True while a transition animation is running, set by OnEnable and Update; FixedUpdate
        /// zeroes input while it holds.
        /// </summary>
        private bool isInTransition = false;
        private bool isPaused = false;
        private bool wasEscapeKeyHeld = false;
        /// <summary>
        /// Cleared on enable of a transitionable panel and after the joystick sound plays.
        /// </summary>
        private bool hadFirstInput = true;

        /// <summary>
        /// Handle of the DelayedLoad coroutine kept so OnDestroy can stop it.
        /// </summary>
        private Coroutine DelayedLoadCO;
        #endregion

        #region functions

        /// <summary>
        /// FixedUpdate related method for player polling
        /// </summary>
        private void FixedUpdatePlayer()
        {
            // While moving in a direction, any input other than that direction or zero returns
            // before reaching the player, e.g. moving Up rejects (1, 0) and (0, -1).
            if (ignoreWrongMove)
            {
                switch (player.CurrentMoveDirection)
                {
                    case EDirection.Up:
                        if (input.x != 0) return;
                        else if (input.y == -1) return;
                        break;
                    case EDirection.Right:
                        if (input.x == -1) return;
                        else if (input.y != 0) return;
                        break;
                    case EDirection.Down:
                        if (input.x != 0) return;
                        else if (input.y == 1) return;
                        break;
                    case EDirection.Left:
                        if (input.x == 1) return;
                        else if (input.y != 0) return;
                        break;
                    case EDirection.None:
                        if (input.x == 1) return;
                        if (input.y == -1) return;
                        if (input.x == -1) return;
                        if (input.y == 1) return;
                        break;
                }
            }

            // The direction is set and the player started before the check below, which may stop
            // it again on the same step.
            player.SetMoveDir(input);
            player.Play();

            // The AIs move only while input is non-zero and the game is not paused; otherwise the
            // player stops and every AI pauses.
            if (input != Vector2.zero && !isPaused)
            {
                Debug.Log($"OnInputMove: {input} ~~ {player.CurrentMoveDirection}");
                foreach (SolnoNia_AgentAI aI in AIs)
                {
                    aI.Play();
                }
            }
            else
            {
                player.Stop();

                foreach (SolnoNia_AgentAI aI in AIs)
                {
                    aI.Pause();
                }
            }
        }

        /// <summary>
        /// Parsing native/mobile joystick inputs and sending it to the 
        /// cycle, cleaning the input if it doesnt meet the condition
        /// </summary>
        private bool IsUsingNativeInputs(out Vector2 _input)
        {
            _input = Vector2.zero;
            // Each axis comes from the arcade/keyboard reading when that method reports it in use,
            // else from the Input axes when a mouse is present, else from the on-screen joystick.
            var h = !IsUsingArcadeJoystickInputs(out var arcadeInput) ? Input.mousePresent ? Input.GetAxis("Horizontal") : joystick.InputVector.x : arcadeInput.x;
            var v = !IsUsingArcadeJoystickInputs(out arcadeInput) ? Input.mousePresent ? Input.GetAxis("Vertical") : joystick.InputVector.y : arcadeInput.y;

            _input = new Vector2(h, v);

            var values = new float[] { h, v };

            // When this range check on the two components holds, the input is replaced by a unit
            // axis vector.
            if (values.CheckIfOneValueIsInBetweenOfAnotherGivenValues(-0.05f, 0.05f, 0.95f, 1.05f))
            {
                // The sign comes from the first component whose magnitude is at least 0.8.
                var sign = System.Linq.Enumerable.FirstOrDefault(values, _value =>
                {
                    var threshold = 0.8f;
                    return Mathf.Abs(_value) >= threshold;
                }) is var nonZero ? nonZero > 0 ? 1 : -1 : 0;
                // Horizontal is chosen when h itself is the strong component, e.g. h = 0.02, v
                // = 0.97 gives sign = 1 and isX false.
                var isX = Mathf.Abs(h) >= 0.8f;

                _input = isX ? Vector2.right * sign : Vector2.up * sign;
            }

            return true;
        }

        /// <summary>
        /// Checks if the user is using Keyboard/Controller to play
        /// </summary>
        private bool IsUsingArcadeJoystickInputs(out Vector2 _input)
        {
            // Starts from the last processed input, so when the on-screen joystick is held the
            // previous value is passed back.
            var currentInput = input;

            _input = currentInput;

            // The keyboard axes are read only when the on-screen joystick is not held and
            // keyboard-anytime mode is not active.
            if (!joystick.MouseHold && !(useKeyboardAnytime && FormInputData.ActivateKeyboard))
            {
                var horizontal = Input.GetAxis("Horizontal");
                var vertical = Input.GetAxis("Vertical");

                currentInput = new Vector2(horizontal, vertical);
            }

            _input = currentInput;

            var values = new[] { currentInput.x, currentInput.y };

            // Same axis snapping as IsUsingNativeInputs, e.g. (0.02, -0.97) becomes (0, -1).
            if (values.CheckIfOneValueIsInBetweenOfAnotherGivenValues(-0.05f, 0.05f, 0.95f, 1.05f))
            {
                float sign;
                if (values.FirstOrDefault(_value =>
                {
                    var threshold = 0.8f;
                    return Mathf.Abs(_value) >= threshold;
                }) is var nonZero)
                {
                    if (nonZero > 0) sign = 1;
                    else sign = -1;
                }
                else
                    sign = 0;

                var isX = Mathf.Abs(currentInput.x) >= 0.8f;

                _input = isX ? Vector2.right * sign : Vector2.up * sign;
            }

            return true;
        }

        /// <summary>
        /// Converts by integer value, so EDirection and StickDirection must list their members in
        /// the same order.
        /// </summary>
        private Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection ConvertStickDirection(EDirection _direction)
        {
            return (Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection)System.Enum.ToObject(
                typeof(Prefabs.UI.Task_Panels.Arcade.ArcadeJoyStick_IO.StickDirection),
                (int)_direction);
        }
        #endregion
        #endregion
    }
}
