using MelvoNo.Rails;
using Prefabs.UI.Task_Panels.Arcade;
using Prefabs.UI.Task_Panels.Common;
using UnityEngine;
using UnityEngine.InputSystem;
using Utilities;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// Level prefabs are instantiated once in Awake and only one is active at a time. Difficulty
    /// goes up by one each time a level is started.
    /// </summary>
    public partial class InvasionOfMutantDucks_IO : TaskPanel
    {
        #region Attributes

        // General
        [Header("General")] [SerializeField] AnimatedPixelTransition transition = null;
        [SerializeField] RectTransform gameRoot = null;

        // Player
        [Separator("Player", true)] [SerializeField] InvasionOfMutantDucks_IO_AgentPlayer player = null;

        // Pools
        [Separator("Pools", true)] [SerializeField] SerializableDictionary<EEnemyType, AgentsPool> AIs = null;
        [SerializeField] InvasionOfMutantDucks_IO_Projectile[] projectiles = null;
        [SerializeField] InvasionOfMutantDucks_IO_Effects effects = null;

        // Tweaks
        [Separator("Tweaks", true)] [SerializeField] InvasionOfMutantDucks_IO_GameBalancing gameConfig = null;
        [SerializeField] Box gameBorders;
        [SerializeField] bool ifLoseRestartTheGame = true; // If lose the game, we restart from level 0
        [SerializeField] bool useTransitionScreenOnGameRestart = false;

        // Inputs
        [Separator("Inputs", true)] [SerializeField] GamepadTaskHelper gamepadHelper = null;
        [SerializeField] bool useStandaloneInputs = false;
        [SerializeField] float deadZone = 0.05f;
        [SerializeField] ArcadeJoyStick_IO arcadeJoystick = null;

        // Levels
        [Separator("Levels", true)] [SerializeField] InvasionOfMutantDucks_IO_Level[] levels = null;
        [SerializeField][MinMaxRange(0,11)] MinMaxRangeInt startingDifficulty = new MinMaxRangeInt(0,11);

        // Achievements
        [Separator("Achievements", true)] [SerializeField] int achievementId = 0;
        bool killedMotherShip = false;
        bool killedMediumShip = false;
        bool canGetAchievement = false;

        // Runtime values
        Vector2 playerStartPosition = Vector2.zero;
        int currentLevelIndex = -1;
        int currentDifficultyLevel = 0;
        InvasionOfMutantDucks_IO_Level currentLevel = null;

        // Inputs
        InputAction leftJoystick = null;
        Vector2 input = Vector2.zero;

        // Transition
        bool isInTransition = false;
        bool isPaused = false;

        #endregion Attributes

        #region Methods

        protected override void Awake()
        {
            base.Awake();

            // Retrieve every levels and destroy the existing ones
            InvasionOfMutantDucks_IO_Level[] _levels = transform.GetComponentsInChildren<InvasionOfMutantDucks_IO_Level>(true);
            for(int i = 0; i < _levels.Length; i++)
            {
                // Level instances already under the panel are destroyed at the end of the frame,
                // so only fresh copies of the prefab array remain.
                Destroy(_levels[i].gameObject);
            }

            // Instantiating the levels needed for this panel
            InvasionOfMutantDucks_IO_Level[] _prefabs = levels;
            // The prefab array is replaced by instances at the same indices. Null prefab slots
            // stay null and are skipped when picking a level.
            levels = new InvasionOfMutantDucks_IO_Level[_prefabs.Length];
            for (int i = 0; i < levels.Length; i++)
            {
                if (_prefabs[i] == null)
                {
                    continue;
                }

                levels[i] = Instantiate(_prefabs[i], transform);
                levels[i].Setup(gameBorders); // We indicates where are the levels walls

                levels[i].OnLevelEnded += OnLevelEnded; // We register to know when the level has ended
                levels[i].gameObject.SetActive(false); // Deactivate so there won't be any spawn or activity regarding the Level
                // Each level sits 100 units further along z, by index.
                levels[i].transform.position += new Vector3(0f, 0f, i * 100f); // We move the Levels so they are not atop of eachother
            }

            // levels[0] must not be null: the player, effects, projectiles and pools are all set
            // up against it.
            currentLevel = levels[0]; // We need currentLevel to spawn the player... We will choose the right level on Init()

            // We plug the player on his controller depending if it is player 1 or 2
            player.Setup(currentLevel.GetDummies()[0]);

            // Reset the player position
            player.transform.localPosition = Vector3.zero;

            // Deactivate for now... Will be activated on enable
            player.gameObject.SetActive(false);

            // Setting up current difficulty
            currentDifficultyLevel = startingDifficulty.RangeStart;

            // Initiate effects
            if (effects != null)
            {
                effects.Setup(currentLevel);
            }

            // Initiate projectiles
            if(projectiles != null)
            {
                for (int i = 0; i < projectiles.Length; ++i)
                {
                    projectiles[i].Setup(currentLevel);
                }
            }

            if(AIs != null)
            {
                AIs.Values.ForEach(_pool =>
                {
                    _pool.Setup(currentLevel);
                    _pool.OnAgentKilled.AddListener(OnAIKilled);
                });
            }

            // Create joystick inputs
            leftJoystick = new InputAction("LeftJoystickAction", binding: "<Gamepad>/leftStick");
            // Arrows and WASD share one action with the left stick, so a single ReadValue returns
            // whichever is used.
            leftJoystick.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/downArrow")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/leftArrow")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/rightArrow")
                .With("Right", "<Keyboard>/d");
            // The action has to be enabled, or ReadValue only returns zero.
            leftJoystick.Enable();
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Load scene, if the player has won, we increase the number of the level
            NextLevel();

            if (player != null)
            {
                player.gameObject.SetActive(true);
            }

            transform.SetAsLastSibling();

            // Achievement
            if(achievementId != 0)
            {
                // The panel's own achievement is sent when the panel is enabled and not yet
                // earned. Only that case enables the extra achievements, and nothing shown here
                // turns them off again.
                if(PlayerProfileManager.GetAchievementStatus(achievementId) == false)
                {
                    GameEvents.DispatchEarnedAchievement(new EarnedAchievementEvent(achievementId));
                    canGetAchievement = true;
                }
            }

            // Play game musics
            AudioManager.PlayMusic(EMusics.Gameplay);
        }

        private void OnDisable()
        {
            // Leaving mid-transition removes the listener and ends the transition, so the finished
            // callback can't reload a level on a disabled panel.
            if(isInTransition)
            {
                isInTransition = false;

                if (transition != null)
                {
                    transition.OnTransitionAnimationFinished -= OnTransitionAnimationFinished;
                    transition.EndTransition();
                }
            }

            // Destroy existing level
            if(levels != null)
            {
                for (int i = 0; i < levels.Length; ++i)
                {
                    if (levels[i] != null) levels[i].gameObject.SetActive(false);
                }
            }

            // Destroy player
            if(player != null)
            {
                player.gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            if(isInTransition == true)
            {
                return;
            }

            // If there is no more enemy and the player just got a new level... We create a new wave
            int _alive = 0;
            // Counting stops at the first level that still has enemies. A level must be active and
            // have run more than 0.25 s, so a level that just started isn't seen as empty before
            // its first spawn.
            for(int i = 0; i < levels.Length && _alive <= 0; ++i)
            {
                // A level has to be instantiated and to have perform at least his initial cooldown before we can count the number of alive enemies...
                if(levels[i] != null && levels[i].gameObject.activeSelf && levels[i].GetLevelTimer() > 0.25f)
                {
                    _alive += levels[i].GetAliveCount();
                }
            }

            // ...Otherwise the level just ended...
            if (_alive <= 0)
            {
                // currentLevelIndex starts at -1, so the first empty check moves to 0. This branch
                // assigns currentLevel but doesn't activate it.
                if (currentLevelIndex < levels.Length) // ...And the player has won for this difficulty level, then we move on to process next difficulty level
                {
                    ++currentLevelIndex;

                    // Skip invalid customs levels
                    for (int i = currentLevelIndex; i < levels.Length; ++i)
                    {
                        if (levels[i] != null)
                        {
                            currentLevel = levels[i];
                            currentDifficultyLevel = startingDifficulty.RangeStart;
                            CheckAchievements();
                            break;
                        }
                        else
                        {
                            // Each null slot moves the index on as well. If only nulls remain, the
                            // index ends at levels.Length and the next empty check takes the
                            // branch below.
                            ++currentLevelIndex;
                        }
                    }
                }
                else // ...Otherwise we reached the end of this round
                {
                    // We reset level indexs and values
                    currentLevelIndex = 0;
                    // The reset goes to 0, not -1, so the next empty check moves to index 1.
                    currentDifficultyLevel = startingDifficulty.RangeStart;

                    // We exit the game if lose (not by default)
                    if (ifLoseRestartTheGame == false)
                    {
                        OnTaskCompleted(true);
                    }
                    else
                    {
                        CheckAchievements();
                    }
                }
            }
        }

        private void FixedUpdate()
        {
            ComputeInputs();
            // Input is read on every physics step; player must be set.
            player.SetInputs(input);
            for (int i = 0; i < levels.Length; ++i)
                if (levels[i] != null && levels[i].gameObject.activeSelf) levels[i].FixedUpdateLevel(input);
        }

        private void NextLevel()
        {
            // Setup current level
            // Deactivate all levels
            for (int i = 0; i < levels.Length; ++i)
            {
                if (levels[i] != null)
                {
                    levels[i].gameObject.SetActive(false);
                }
            }

            // Active current level and initialize it
            currentLevel.gameObject.SetActive(true);
            // Init gets the difficulty before the increment at the end. With min 0 the first level
            // starts at 0 and the next call uses 1.
            currentLevel.Init(currentDifficultyLevel);

            if (player != null && player.Equals(player))
            {
                currentLevel.SetSpawnOrder(player.GetComponent<InvasionOfMutantDucks_IO_AgentBase>());
            }

            if (projectiles != null)
            {
                for (int i = 0; i < projectiles.Length; ++i)
                {
                    currentLevel.RegisterProjectile(projectiles[i]);
                }
            }

            if (effects != null)
            {
                currentLevel.SetEffectsParent(effects.transform);
            }

            // Reset the move direction and velocity of the player
            if(player != null)
            {
                player.DirectionStop();
                // Kill flags start fresh with each level, so the extra achievements only reflect
                // the current run.
                ResetAchievementVariables();
            }

            // Processing next level
            ++currentDifficultyLevel;
        }

        private void ReloadLevel()
        {
            // We do not let press anything else if the player can't act, otherwise camera won't finish zoom in/out
            StopLevel();

            // The game has made a sound to let the player know he has finished the round.
            // We change the scene to make sure all the other scene works are applied apart from this one
            AudioManager.PlayOneShot(EAudioClip.end_jingle);
            NextLevel();
        }

        private void StopLevel()
        {
            if (player != null && player.Equals(player))
            {
                player.DirectionStop();
            }
        }

        #endregion Methods

        #region Events

        private void OnTransitionAnimationFinished()
        {
            // Cleared first, so Update runs again even when no reload follows.
            isInTransition = false;

            if(isPaused == false)
            {
                // Reload the level
                ReloadLevel();
            }
            else
            {
                if (transition != null)
                {
                    transition.OnTransitionAnimationFinished -= OnTransitionAnimationFinished;
                }
            }
        }

        /// <summary>
        /// A loss resets the index and difficulty. With restart off, everything is cleared and the
        /// task ends with the result. With restart on, a loss restarts the game, and a win is left
        /// to the enemy count in Update.
        /// </summary>
        private void OnLevelEnded(bool _hasWon)
        {
            // The player or the enemy with the compagnonEnnemies are all dead so the player loose
            // Reset all the containers...
            void _Clear()
            {
                // We destroy the children so it later can create another level
                if(levels != null)
                {
                    for (int i = 0; i < levels.Length; ++i)
                    {
                        if (levels[i] == null) continue;
                        levels[i].ClearAgents();
                        levels[i].ClearProjectiles();
                        levels[i].ClearDummies();
                    }
                }

                if(AIs != null)
                {
                    AIs.Values.ForEach(_pool =>
                    {
                        _pool.ClearAgents();
                    });
                }

                if(projectiles != null)
                {
                    for (int i = 0; i < projectiles.Length; ++i)
                    {
                        projectiles[i].Clear();
                    }
                }
            }

            // We reset level indexs and values
            if (_hasWon == false)
            {
                currentLevelIndex = 0;
                currentDifficultyLevel = startingDifficulty.RangeStart;
            }

            // Clear level and skip process to next level...
            if (ifLoseRestartTheGame == false)
            {
                _Clear();
                OnTaskCompleted(_hasWon);
            }
            else
            {
                // We skip process to next level
                if (_hasWon == false)
                {
                    if (transition != null && useTransitionScreenOnGameRestart == true)
                    {
                        // Update is blocked until the transition finishes; the finished callback
                        // then reloads the level.
                        isInTransition = true;

                        transition.OnTransitionAnimationFinished += OnTransitionAnimationFinished;
                        transition.BeginTransition();
                    }
                    else
                    {
                        // We go back to scene so it would reset it completely
                        _Clear();

                        // We change the scene (restart it)
                        NextLevel();
                        // NextLevel only resets the flags when player is set; this also resets
                        // them when it isn't.
                        ResetAchievementVariables();
                    }
                }
            }
        }

        private void OnAIKilled(InvasionOfMutantDucks_IO_AgentAI ai)
        {
            // as gives null for other agent types, so only those two kinds set a flag.
            InvasionOfMutantDucks_IO_AgentMothershipBoss _mothership = ai as InvasionOfMutantDucks_IO_AgentMothershipBoss;
            InvasionOfMutantDucks_IO_AgentMediumShip _medium = ai as InvasionOfMutantDucks_IO_AgentMediumShip;

            // Just to enable the easter egg if the player kills something
            if (_mothership != null) killedMotherShip = true;

            if (_medium != null) killedMediumShip = true;
        }

        /// <summary>
        /// We get input from the controller and inject it in the player to make it move
        /// </summary>
        private void ComputeInputs()
        {
            Vector2 _input = Vector2.zero;
            // Priority order: active gamepad helper, then keyboard, then arcade joystick.
            // IsUsingKeyboard also returns true below the dead zone, so the arcade joystick is
            // only read when the keyboard path returns false.
            if(IsUsingGamepad(out _input) == true)
            {
                input = _input;
            }
            else if(IsUsingKeyboard(out _input) == true)
            {
                input = _input;
            }
            else if(IsUsingArcadeJoystickInputs(out _input) == true)
            {
                input = _input;
            }
            else
            {
                input = Vector2.zero;
            }
        }

        private bool IsUsingKeyboard(out Vector2 _input)
        {
            // Keyboard (default)
            _input = new Vector2();
            // The squared length is compared, so a dead zone of 0.05 becomes 0.0025.
            if (leftJoystick.ReadValue<Vector2>().sqrMagnitude < deadZone * deadZone)
            {
                _input = Vector2.zero;
            }
            else
            {
                // We keep the keyboard input active as long as the player hasn't selected any real gamepad
                if (useStandaloneInputs == false && Gamepad.current != null)
                {
                    return false;
                }
                else
                {
                    _input = leftJoystick.ReadValue<Vector2>();
                }
            }

            return true;
        }

        private bool IsUsingGamepad(out Vector2 _input)
        {
            _input = Vector2.zero;
            if (gamepadHelper == null)
            {
                // Includes inactive objects. The search repeats on every call until a helper is
                // found, then the found one is reused.
                gamepadHelper = FindObjectOfType<GamepadTaskHelper>(true);
            }

            bool _active = false;
            if (gamepadHelper != null && gamepadHelper.gameObject.activeInHierarchy)
            {
                _active = true;
                // Controlled index 1 reads player 2; every other index reads player 1.
                switch (player.GetControlledIndex())
                {
                    case 0 :
                        _input = gamepadHelper.GetDirectionPlayer1();
                        break;
                    case 1 :
                        _input = gamepadHelper.GetDirectionPlayer2();
                        break;
                    default :
                        _input = gamepadHelper.GetDirectionPlayer1();
                        break;
                }
            }

            return _active;
        }

        private bool IsUsingArcadeJoystickInputs(out Vector2 _input)
        {
            _input = Vector2.zero;
            if (arcadeJoystick == null)
            {
                arcadeJoystick = FindObjectOfType<ArcadeJoyStick_IO>(true);
            }

            bool _active = false;
            if (arcadeJoystick != null && arcadeJoystick.gameObject.activeInHierarchy)
            {
                _active = true;
                switch (player.GetControlledIndex())
                {
                    case 0:
                        _input = arcadeJoystick.GetDirectionPlayer1();
                        break;
                    case 1:
                        _input = arcadeJoystick.GetDirectionPlayer2();
                        break;
                    default:
                        _input = arcadeJoystick.GetDirectionPlayer1();
                        break;
                }
            }

            return _active;
        }

        private void ResetAchievementVariables()
        {
            killedMotherShip = false;
            killedMediumShip = false;
        }

        private void CheckAchievements()
        {
            if (canGetAchievement == true)
            {
                // Check if other achievements are unlocked
                if (killedMotherShip == true)
                {
                    GameEvents.DispatchEarnedAchievement(new EarnedAchievementEvent(106));
                }

                if (currentLevelIndex > levels.Length - 1)
                {
                    if (killedMediumShip == false)
                    {
                        GameEvents.DispatchEarnedAchievement(new EarnedAchievementEvent(11));
                    }
                }
            }
        }

        #endregion Events
    }
}
