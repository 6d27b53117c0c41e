/*
 * Runs one gameplay level. StartLevel picks the balancing for the difficulty index, stores the
 * player, agent and projectile pools, effects and borders, joins the player to its team's
 * controller, switches the music from menu to level, and hands the waves to the wave system. The
 * owner then calls UpdateLevel and FixedUpdateLevel, which pass each tick on to whatever
 * subscribed through the refresh events. A player death starts a two-second wait that ends with
 * onLevelEnded(false), while an AI kill cancels that wait and forwards the agent to OnKilledAI.
 * StopLevel removes the subscriptions and releases the pools, and it needs StartLevel to have run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// Class which manages a level during gameplay.
    /// </summary>
    public partial class InvasionOfMutantDucks_IO_Level : MonoBehaviour
    {
        #region ATTRIBUTES

        [Separator("Config", true)]
        [SerializeField] private InvasionOfMutantDucks_IO_WavesSystem           waveSystem             = null;
        /// <summary>
        /// Indexed directly by the difficulty level passed to StartLevel; an index outside the
        /// array throws there.
        /// </summary>
        [SerializeField] private InvasionOfMutantDucks_IO_LevelBalancing[]      balancingsByDifficulty = null;

        /// <summary>
        /// Raised with true by Win and with false by Lose.
        /// </summary>
        private Action<bool>                                                    onLevelEnded  = null;
        private Action<InvasionOfMutantDucks_IO_AgentAI>                        onKilledAI    = null;

        private InvasionOfMutantDucks_IO_GameBalancing                          gameConfig    = null;
        private InvasionOfMutantDucks_IO_LevelBalancing                         balancing     = null;

        /// <summary>
        /// Set only when the delayed loss actually fires, so it stays false during the two-second
        /// wait after the player dies.
        /// </summary>
        private bool                                                            isLevelEnded  = false;

        private InvasionOfMutantDucks_IO_AgentPlayer                            player        = null;
        /// <summary>
        /// One pool per enemy type. DrawAIFromPool looks pools up by type, and StopLevel stops
        /// every pool and then drops this reference.
        /// </summary>
        private Utilities.SerializableDictionary<EEnemyType, AgentsPool>        AIsPool       = null;
        /// <summary>
        /// A projectile counts as free or taken by its component's enabled flag, not by its
        /// IsActive result.
        /// </summary>
        private InvasionOfMutantDucks_IO_Projectile[]                           projectilesPool = null;

        private InvasionOfMutantDucks_IO_Effects                                effects       = null;

        /// <summary>
        /// A 1 by 1 box centred at the origin until StartLevel replaces it.
        /// </summary>
        private Box                                                             levelBorders  = Box.Default();

        /// <summary>
        /// Handle of the pending delayed loss, kept so that a later player death or an AI kill can
        /// cancel it.
        /// </summary>
        private Coroutine                                                       loseCoroutine = null;

        #endregion

        #region ACCESSOR

        public InvasionOfMutantDucks_IO_AgentPlayer Player => player;
        public List<InvasionOfMutantDucks_IO_AgentAI> AIs => waveSystem.AIs;
        public InvasionOfMutantDucks_IO_Effects     Effects => effects;
        public InvasionOfMutantDucks_IO_GameBalancing Config => gameConfig;

        #endregion

        #region EVENT

        private Action onRefresh                = null;
        private Action<Vector2> onInputRefresh  = null;
        private Action onFixedRefresh           = null;

        /// <summary>
        /// Each add accessor below ignores a handler already in the invocation list, so subscribing
        /// the same method on the same object twice still calls it only once; Delegate.Remove
        /// returns the list unchanged for a handler that is absent.
        /// </summary>
        public event Action<bool> OnLevelEnded {
            add
            {
                if (onLevelEnded == null || !onLevelEnded.GetInvocationList().Contains(value))
                    onLevelEnded = (Action<bool>)Delegate.Combine(onLevelEnded, value);
            }
            remove { onLevelEnded = (Action<bool>)Delegate.Remove(onLevelEnded, value); }
        }
        public event Action<InvasionOfMutantDucks_IO_AgentAI> OnKilledAI
        {
            add
            {
                if (onKilledAI == null || !onKilledAI.GetInvocationList().Contains(value))
                    onKilledAI = (Action<InvasionOfMutantDucks_IO_AgentAI>)Delegate.Combine(onKilledAI, value);
            }
            remove { onKilledAI = (Action<InvasionOfMutantDucks_IO_AgentAI>)Delegate.Remove(onKilledAI, value); }
        }
        public event Action OnRefresh
        {
            add
            {
                if (onRefresh == null || !onRefresh.GetInvocationList().Contains(value))
                    onRefresh = (Action)Delegate.Combine(onRefresh, value);
            }
            remove { onRefresh = (Action)Delegate.Remove(onRefresh, value); }
        }
        public event Action<Vector2> OnInputRefresh
        {
            add
            {
                if (onInputRefresh == null || !onInputRefresh.GetInvocationList().Contains(value))
                    onInputRefresh = (Action<Vector2>)Delegate.Combine(onInputRefresh, value);
            }
            remove { onInputRefresh = (Action<Vector2>)Delegate.Remove(onInputRefresh, value); }
        }
        public event Action OnFixedRefresh
        {
            add
            {
                if (onFixedRefresh == null || !onFixedRefresh.GetInvocationList().Contains(value))
                    onFixedRefresh = (Action)Delegate.Combine(onFixedRefresh, value);
            }
            remove { onFixedRefresh = (Action)Delegate.Remove(onFixedRefresh, value); }
        }

        #endregion

        #region PUBLIC_API

        /// <summary>
        /// Starts level and retrieves level balancing for this difficulty level.
        /// </summary>
        public InvasionOfMutantDucks_IO_LevelBalancing StartLevel(float _startDelay, Vector2 _startPosition, InvasionOfMutantDucks_IO_AgentPlayer _player, Utilities.SerializableDictionary<EEnemyType, AgentsPool> _AIs, InvasionOfMutantDucks_IO_Projectile[] _projectiles, InvasionOfMutantDucks_IO_Effects _effects,  int _difficultyLevel, InvasionOfMutantDucks_IO_GameBalancing _gameConfig, Box _levelBorders)
        {
            balancing = balancingsByDifficulty[_difficultyLevel];

            player = _player;
            AIsPool = _AIs;
            projectilesPool = _projectiles;
            effects = _effects;

            gameConfig = _gameConfig;

            levelBorders = _levelBorders;

            isLevelEnded = false;

            // Init and start player.
            player.Init(this);

            // Only the P1 and P2 teams join a controller; any other team value skips joining and
            // goes straight to the teleport.
            switch (player.Team)
            {
                case EPlayerTeam.P1:
                    player.Controller.JoinP1();
                    break;
                case EPlayerTeam.P2:
                    player.Controller.JoinP2();
                    break;
            }

            player.Controller.Teleport(_startPosition);

            // Start level music.
            SoundManager.instance.StopTrack(ETrackType.MENU);
            SoundManager.instance.PlayTrack(ETrackType.LEVEL);

            // Listen to checks.
            player.OnKilled += OnPlayerKilled;
            // The handlers are attached before Init and LaunchWaves, so they already receive any
            // event raised while the waves start.
            waveSystem.OnWaveFinished += OnWaveFinished;
            waveSystem.OnAIKilled += OnAIKilled;
            waveSystem.Init(_gameConfig, _AIs);
            waveSystem.LaunchWaves(balancing.waves, gameConfig.delayBeforeWaveLaunch);

            return balancing;
        }

        /// <summary>
        /// Do some actions to stop level and get rid of entities.
        /// </summary>
        public void StopLevel()
        {
            // A loss still waiting after a player death is cancelled first, so it cannot end the
            // level after the level was stopped.
            StopLoseCoroutine();

            // Remove listeners.
            player.Destroy();
            player.OnKilled -= OnPlayerKilled;

            waveSystem.OnWaveFinished -= OnWaveFinished;
            waveSystem.OnAIKilled -= OnAIKilled;
            waveSystem.Stop();

            // DrawProjectileFromPool loops over this array, so it must not be called again until
            // the next StartLevel.
            projectilesPool = null;

            // The pools are null after an earlier StopLevel or when StartLevel got no pools, and
            // in that case they are skipped.
            if (AIsPool != null)
            {
                foreach (Utilities.SerializableKeyValuePair<EEnemyType, AgentsPool> pair in AIsPool.Pairs)
                {
                    pair.Value.StopPool();
                }
                AIsPool = null;
            }

            // Stop level score.
            Score.Instance.StopLevelScore();
            HUD.instance.Hide();
            ScoreDesktopUI.instance.Hide();
            HUDExtraLife.instance.Hide();
        }

        public void UpdateLevel(in Vector2 _input)
        {
            // The condition reduces to "not paused, or IsInMenu". Paused with no menu open drops
            // the input, but onRefresh below still fires.
            if(!InvasionOfMutantDucks_IO_Loader.instance.IsPaused() || (InvasionOfMutantDucks_IO_Loader.instance.IsPaused() && InvasionOfMutantDucks_IO_Loader.instance.IsInMenu))
                onInputRefresh?.Invoke(_input);
            
            // Runs every frame whatever the pause state, unlike the input refresh above.
            onRefresh?.Invoke();
        }

        public void FixedUpdateLevel(in Vector2 _input)
        {
            // Uses the same pause rule as UpdateLevel's input, so the fixed-step subscribers halt
            // while the game is paused outside a menu.
            if(!InvasionOfMutantDucks_IO_Loader.instance.IsPaused() || (InvasionOfMutantDucks_IO_Loader.instance.IsPaused() && InvasionOfMutantDucks_IO_Loader.instance.IsInMenu))
                onFixedRefresh?.Invoke();
        }

        /// <summary>
        /// Called when level is won.
        /// </summary>
        private void Win()
        {
            // Clears any pending delayed loss, so a win is not followed by a loss event.
            StopLoseCoroutine();
            onLevelEnded?.Invoke(true);
        }

        /// <summary>
        /// Called when level is lost.
        /// </summary>
        private void Lose()
        {
            StopLoseCoroutine();
            onLevelEnded?.Invoke(false);
        }

        /// <summary>
        /// Stops the stored coroutine but keeps the handle, so later calls pass the same coroutine
        /// again after it has stopped or finished.
        /// </summary>
        private void StopLoseCoroutine() {
            if (loseCoroutine != null) StopCoroutine(loseCoroutine);
        }

        #endregion

        #region CALLBACKS

        private IEnumerator C_WaitAndLose() {
            // WaitForSeconds counts scaled time, so a time scale of zero holds the loss back.
            yield return new WaitForSeconds(2f);

            isLevelEnded = true;
            Lose();
        }

        /// <summary>
        /// Called when player is killed.
        /// </summary>
        private void OnPlayerKilled(InvasionOfMutantDucks_IO_AgentBase _player)
        {
            // A second death during the wait restarts the two-second count instead of queuing two
            // losses.
            StopLoseCoroutine();
            loseCoroutine = StartCoroutine(C_WaitAndLose());
        }
        /// <summary>
        /// Called when a AI is killed.
        /// </summary>
        private void OnAIKilled(InvasionOfMutantDucks_IO_AgentBase _AI)
        {
            // An AI kill within two seconds of the player's death cancels the pending loss. The
            // cast yields null for an agent that is not an AgentAI, and subscribers then receive
            // null.
            StopLoseCoroutine();
            onKilledAI?.Invoke(_AI as InvasionOfMutantDucks_IO_AgentAI);
        }

        private void OnWaveFinished()
        {
        }

        #endregion

        #region UTILS

        /// <summary>
        /// Retrieves a unused projectile from pool.
        /// </summary>
        public bool DrawProjectileFromPool(out InvasionOfMutantDucks_IO_Projectile _projectile)
        {
            _projectile = null;
            // Returns the first projectile whose component is disabled and enables it to mark it
            // taken; false means every projectile is in use.
            foreach (InvasionOfMutantDucks_IO_Projectile p in projectilesPool)
            {
                if (!p.enabled) // If projectile is available.
                {
                    // Enable it and return it !
                    _projectile = p;
                    _projectile.enabled = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves a unused AI from pool.
        /// </summary>
        public bool DrawAIFromPool(EEnemyType _type, out InvasionOfMutantDucks_IO_AgentAI _AI)
        {
            _AI = null;

            // Returns false when no pool exists for the type or the pool has no agent to hand out,
            // and _AI then stays null.
            if(AIsPool.TryGetValue(_type, out AgentsPool _pool)) 
            {
                if (_pool.TryDrawAgent(out InvasionOfMutantDucks_IO_AgentAI _ai))
                    _AI = _ai;
            }

            return _AI != null;
        }

        public Vector2 ClampLocalPosition(Vector2 _localPosition) {
            // With the default 1 by 1 box at the origin, (2, -3) becomes (0.5, -0.5).
            return levelBorders.Clamp(_localPosition);
        }

        public Box GetLevelBorders() {
            // Builds a new Box from the stored fields, so a caller that changes the result does
            // not change the level's borders.
            return new Box(levelBorders.x, levelBorders.y, levelBorders.width, levelBorders.height);
        }

        #endregion
    }
}
