using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utilities;

namespace SolnoNia
{
    public partial class SolnoNia_Level : MonoBehaviour
    {
        #region FIELDS
        //Refs
        [Separator("Refs")]
        [SerializeField] private RectTransform rootRectTransform = default;
        [SerializeField] private SolnoNia_Navmesh navmesh = default;
        [SerializeField] private SolnoNia_Collectables collectables = default;

        //Config
        [Separator("Config")]
        [SerializeField] private SpawnConfiguration[] spawnPoints = default;
        [SerializeField] private SolnoNia_LevelBalancing[] balancingsByDifficulty = default;

        //Optional
        [Separator("Optional")]
        [SerializeField] private bool isTuto = false;
        [SerializeField] private SolnoNia_Arrow tutorialArrow = default;

        private Action<int> onScoreIncrease = default;
        private Action<int> onTimerChanged = default;
        private Action onFrenzyMode = default;
        private Action<bool> onLevelEnded = default;

        private SolnoNia_LevelBalancing balancing = default;
        private SpawnConfiguration spawn = default;
        private SolnoNia_AgentPlayer player = default;
        private List<SolnoNia_AgentAI> AIs = default;

        private float? endLevelTime = null;
        private int lastRemainingEndTimerValue = default;

        private Coroutine frenzyModeCoroutine = default;
        private EGameState gameState = default;
        private bool isLevelFinished = default;
        #endregion


        public event Action<int> OnScoreIncrease
        {
            add
            {
                if (onScoreIncrease != null)
                    if (onScoreIncrease.GetInvocationList().Contains(value))
                        return;

                onScoreIncrease += value;
            }
            remove { onScoreIncrease -= value; }
        }

        public event Action<int> OnTimerChanged
        {
            add
            {
                if (onTimerChanged != null)
                    if (onTimerChanged.GetInvocationList().Contains(value))
                        return;

                onTimerChanged += value;
            }
            remove { onTimerChanged -= value; }
        }

        public event Action OnFrenzyMode
        {
            add
            {
                if(onFrenzyMode != null)
                    if(onFrenzyMode.GetInvocationList().Contains(value))
                        return;

                onFrenzyMode += value;
            }
            remove { onFrenzyMode -= value; }
        }

        public event Action<bool> OnLevelEnded
        {
            add
            {
                if (onLevelEnded != null)
                    if (onLevelEnded.GetInvocationList().Contains(value))
                        return;

                onLevelEnded += value;
            }
            remove { onLevelEnded -= value; }
        }

        //Setup
        public SolnoNia_LevelBalancing StartLevel(float _startDelay, SolnoNia_AgentPlayer _player, SolnoNia_AgentAI[] _AIs, int _difficultyLevel, out Vector2 _startPlayerDirection)
        {
            balancing = balancingsByDifficulty[_difficultyLevel];
            spawn = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Length)];
            collectables.Init(this, navmesh);

            //Get raw player position and nearest walkable position if not walkable
            //We're getting the farest position to avoid spawning on walls if the player is near them (it will have the default max distance from everything)
            Vector2 _rawPlayerPosition = navmesh.GridToWorld(spawn.playerSpawn);
            Vector2Int _nearestPlayerNodePos = navmesh.GetFarestNodePos(_rawPlayerPosition);
            player = _player;
            player.OnKilled += OnPlayerKilled;
            player.OnNodeChanged += OnPlayerNodeChanged;
            player.Init(this, _nearestPlayerNodePos, balancing.playerSpeed);

            //Setup map
            //Cache aside the player spawn direction before clearing the collectable in the player spawn position
            if (navmesh.HasNode(_nearestPlayerNodePos, out Node _playerSpawnNode) && _playerSpawnNode.Connections.Length > 0)
                _startPlayerDirection = navmesh.GridToWorld(_playerSpawnNode.Connections[0].NodeRef.Pos) - navmesh.GridToWorld(_nearestPlayerNodePos);
            else
                _startPlayerDirection = Vector2.zero;

            collectables.Setup(balancing);

            //Fill AI list and get raw positions
            AIs = new List<SolnoNia_AgentAI>(_AIs);
            Vector2[] _rawAIPositions = new Vector2[spawn.AISpawn.Length];
            for (int _i = 0, _c = _rawAIPositions.Length; _i < _c; _i++)
                _rawAIPositions[_i] = navmesh.GridToWorld(spawn.AISpawn[_i]);

            //Reappear all agents just after we setup the whole collectable space to be sure they don't spawn on top of an item (and thus, will be unharmed until they leave this space)
            for (int _i = 0, _c = AIs.Count; _i < _c; _i++)
            {
                SolnoNia_AgentAI _AI = AIs[_i];
                _AI.OnKilled += OnAIKilled;

                //Get nearest walkable position if not walkable
                //We're getting the farest position to avoid spawning on walls if the AI is near them
                Vector2 _rawAIPosition = _rawAIPositions[_i % _rawAIPositions.Length];
                Vector2Int _nearestAINodePos = navmesh.GetFarestNodePos(_rawAIPosition);
                _AI.Init(this, _nearestAINodePos, balancing.AISpeed);
            }

            gameState = EGameState.Normal;
            isLevelFinished = false;

            //Waiting for the start
            if (_startDelay > 0f)
            {
                player.ChangeActivityState(false);

                for (int _i = 0, _c = AIs.Count; _i < _c; _i++)
                    AIs[_i].ChangeActivityState(false);

                new Timer(_startDelay, (t) =>
                {
                    player.ChangeActivityState(true);

                    for (int _i = 0, _c = AIs.Count; _i < _c; _i++)
                        AIs[_i].ChangeActivityState(true);
                });
            }
            return balancing;
        }

        //Destroy the current level
        public void StopLevel()
        {
            gameState = EGameState.None;
            isLevelFinished = true;

            StopFrenzyModeCoroutine();

            if (player != null && !player.gameObject.IsNull())
                player.Destroy();

            player = null;

            if (AIs != null)
            {
                for (int _i = AIs.Count - 1; _i >= 0; _i--)
                {
                    SolnoNia_AgentAI _AI = AIs[_i];
                    _AI.Destroy();
                }
            }

            collectables.ClearAllCollectables();
        }

        public void UpdateLevel()
        {
            #region Level duration
            if (endLevelTime.HasValue)
            {
                //We calculate the remaining time
                int _remainingEndtimerValue;
                if (endLevelTime.Value < Time.time) _remainingEndtimerValue = 0;
                else
                {
                    double _roundValue = endLevelTime.Value - Time.time;
                    //We use +0.5f to round at the upper value AND to avoid UI glitches
                    _remainingEndtimerValue = Mathf.FloorToInt((float)_roundValue + 0.5f);
                }

                //We update the timer only if that's different
                if (lastRemainingEndTimerValue != _remainingEndtimerValue)
                {
                    lastRemainingEndTimerValue = _remainingEndtimerValue;
                    onTimerChanged?.Invoke(_remainingEndtimerValue);

                    if (_remainingEndtimerValue == 0)
                    {
                        Debug.Log($"Level duration is finished");
                        Lose();
                    }
                }
            }
            #endregion


            //If we're running and there is no collectable anymore, we won the level
            if (isLevelFinished == false && collectables.GetCollectableRefs().Count == 0)
                Win();

#if UNITY_EDITOR
            if (Input.GetKeyDown(KeyCode.W)) //Force win a round
                Win();
            else if (Input.GetKeyDown(KeyCode.L)) //Force lose a round
                Lose();
            else if (Input.GetKeyDown(KeyCode.F)) //Force enter frenzy mode
                EnterFrenzyMode();
#endif
        }

        public void FixedUpdateLevel()
        {
            if (isLevelFinished)
                return;


            //Update player and AIs
            player.Refresh();

            for (int _i = AIs.Count - 1; _i >= 0; _i--)
                AIs[_i].Refresh();
        }

        #region CALLBACKS
        private void OnPlayerKilled(SolnoNia_AgentBase _player)
        {
            Lose();
        }

        private void OnAIKilled(SolnoNia_AgentBase _AI)
        {
            onScoreIncrease?.Invoke(balancing.killPoints);

            SolnoNia_AgentAI _pelicanAI = _AI as SolnoNia_AgentAI;
            switch(gameState)
            {
                case EGameState.Normal:
                    new Timer(3, (t) =>
                    {
                        gameState = EGameState.Normal;
                        _pelicanAI.SetColor(spawn.AIColor);

                        //Using another AISpawn: Using a raw mod to link it with the current spawn AI (even if there is too much AIs)
                        Vector2 _rawAIPosition = navmesh.GridToWorld(spawn.AISpawn[AIs.IndexOf(_pelicanAI) % spawn.AISpawn.Length]);
                        Vector2Int _nearestAINodePos = navmesh.GetFarestNodePos(_rawAIPosition);
                        _pelicanAI.Respawn(_nearestAINodePos);
                    });
                    break;

                case EGameState.Frenzy:
                    gameState = EGameState.Respawn;

                    //Using the farest walkable respawn point
                    Vector2Int _nearestAINodePosRaw = navmesh.GetFarestWalkableNodePos(_AI.transform.position);
                    _pelicanAI.Respawn(_nearestAINodePosRaw);
                    break;
            }

        }

        private void OnPlayerNodeChanged(Node _newNode)
        {
            //Trigger a win only during the tuto
            if (isTuto && _newNode.Pos == spawn.nextTutoPos)
                Win();
        }

        public void OnCollectableCollected(ECollectableType _collectableType)
        {
            if (balancing.collectableConfigs.TryGetValue(_collectableType, out SolnoNia_LevelBalancing.CollectableConfig _collectableConfig))
            {
                onScoreIncrease?.Invoke(_collectableConfig.points);
                
                //Enter frenzy mode when the collectable has been fully collected
                if (collectables.GetCollectableRefs().Count == 0)
                    EnterFrenzyMode();
            }
        }
        #endregion

        #region FRENZY MODE
        private void EnterFrenzyMode()
        {
            //Stop end level and frenzi timer coroutines if there is any
            StopFrenzyModeCoroutine();

            //Update some stuffs that depend on the game mode
            gameState = EGameState.Frenzy;


            //Save the current balancing for this frenzy mode (in particular, player and AI speed)
            SolnoNia_LevelBalancing _newBalancing = balancing.DeepCopy();

            //We increase speed but never decrease it
            if (balancing.frenzyModePlayerSpeedMultiplier > 0f) _newBalancing.playerSpeed *= balancing.frenzyModePlayerSpeedMultiplier;
            else if (_newBalancing.playerSpeed < 0f) _newBalancing.playerSpeed = balancing.playerSpeed;

            if (balancing.frenzyModeAISpeedMultiplier > 0f) _newBalancing.AISpeed *= balancing.frenzyModeAISpeedMultiplier;
            else if (_newBalancing.AISpeed < 0f) _newBalancing.AISpeed = balancing.AISpeed;


            //Copy the new balancing data into the player and all AIs
            player.OverrideBalancingData(_newBalancing);

            for (int _i = AIs.Count - 1; _i >= 0; _i--)
                AIs[_i].OverrideBalancingData(_newBalancing);


            //Force the player to turn back when it will be possible (if the new speed is different from the original AI speed)
            if (balancing.playerSpeed != _newBalancing.playerSpeed)
                player.OnUpdated += player.ForceTurnBack;


            //Reset all remaining collectables first because they won't be able only of the frenzy duration
            collectables.ResetAllCollectables();

            //Debuff collectables
            collectables.ChangeAllCollectablesAppearance(true);

            //We give to the player the opportunitie to catch debuffed collectables
            collectables.ToggleNormalCollectablesAvailability(true);
            collectables.ToggleSpecialCollectablesAvailability(true);
            collectables.ToggleStandaloneCollectablesAvailability(true);

            frenzyModeCoroutine = C_FrenzyMode(_newBalancing).StartCoroutine();

            onFrenzyMode?.Invoke();
        }

        //Stop coroutines, force the player to turn back and reset the collectables' appearance
        private void ResetFrenzyMode()
        {
            StopFrenzyModeCoroutine();

            //Reset all remaining collectables first because they won't be able only of the frenzy duration
            collectables.ResetAllCollectables();

            //Turn back player
            player.ForceTurnBack();

            for (int _i = AIs.Count - 1; _i >= 0; _i--)
                AIs[_i].Turnback();


            //Restore basic balancing
            player.OverrideBalancingData(balancing);

            for (int _i = AIs.Count - 1; _i >= 0; _i--)
                AIs[_i].OverrideBalancingData(balancing);

            foreach (var _AI in AIs)
                _AI.SetColor(spawn.AIColor);

            //Restore collectables appearance
            collectables.ChangeAllCollectablesAppearance(false);
        }

        private void StopFrenzyModeCoroutine()
        {
            //Stop the current frenzy mode coroutines if there's one
            if (frenzyModeCoroutine != null)
                frenzyModeCoroutine.StopCoroutine();

            //Restore settings when we're still running (not end of the level)
            if(isLevelFinished == false)
            {
                gameState = EGameState.Normal;

                collectables.ToggleNormalCollectablesAvailability(false);
                collectables.ToggleSpecialCollectablesAvailability(false);
                collectables.ToggleStandaloneCollectablesAvailability(true);
            }
        }

        private System.Collections.IEnumerator C_FrenzyMode(SolnoNia_LevelBalancing _balancing)
        {
            while (_balancing.frenzyModeDuration > 0f)
            {
                yield return null;
                _balancing.frenzyModeDuration -= Time.deltaTime;
            }

            //Stop everything
            ResetFrenzyMode();
        }
        #endregion

        #region END LEVEL
        //Called by:
        //  OnPlayerNodeChanged when the player reach the goal for the Tuto level
        //  UpdateLevel when there is no remaining collectable
        private void Win()
        {
            isLevelFinished = true;
            onLevelEnded?.Invoke(true);
        }

        //Called by:
        //  OnPlayerKilled when the player is killed
        //  UpdateLevel when the timer reaches 0
        private void Lose()
        {
            isLevelFinished = true;
            onLevelEnded?.Invoke(false);
        }
        #endregion

        #region GETTERS
        public RectTransform GetRootRectTransform() { return rootRectTransform; }
        public SolnoNia_Navmesh GetNavmesh() { return navmesh; }

        public bool IsFinished() { return isLevelFinished; }
        #endregion

        private void OnDrawGizmos()
        {
            //Display spawnpoints
            if (navmesh != null && spawnPoints != null && spawnPoints.Length > 0)
            {
                int _nodeSize = (int)(navmesh.GetNodeSize().x * 0.85f);

                    var _currentSpawn = spawnPoints[0];


                    //PLAYER SPOT
                    Vector2Int _spawnPoint = _currentSpawn.playerSpawn;
                    Vector2 _position = navmesh.GridToWorld(_spawnPoint);
                    Gizmos.color = Color.red;
                    Gizmos.DrawCube(_position, new Vector2(_nodeSize, _nodeSize));

                    if (isTuto)
                    {
                        _spawnPoint = _currentSpawn.nextTutoPos;
                        _position = navmesh.GridToWorld(_spawnPoint);
                        Gizmos.color = Color.green;
                        Gizmos.DrawCube(_position, new Vector2(_nodeSize, _nodeSize));
                    }



                    //AI SPOTS
                    if (_currentSpawn.coloredAISpawn.IsEmpty())
                        Debug.LogWarning($"AI spawn color for spawn is undefined");
                    else
                    {
                        Gizmos.color = _currentSpawn.AIColor;
                        for (int _j = 0, _k = _currentSpawn.AISpawn.Length; _j < _k; _j++)
                        {
                            _spawnPoint = _currentSpawn.AISpawn[_j];
                            _position = navmesh.GridToWorld(_spawnPoint);
                            Gizmos.DrawCube(_position, new Vector2(_nodeSize, _nodeSize));
                        }
                    }
            }
        }
    }
}
