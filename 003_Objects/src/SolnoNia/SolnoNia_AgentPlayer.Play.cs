using System;
using UnityEngine;

namespace SolnoNia
{
    /// <summary>
    /// The player as the level and the panel drive it: started in a level, steered by the stick,
    /// turned back on frenzy, relaying the level's end, score and timer.
    /// </summary>
    public partial class SolnoNia_AgentPlayer
    {
        private Vector2 moveDirection;
        private SolnoNia_Level level;

        /// <summary>Raised after each step the player has moved.</summary>
        public event Action OnUpdated;
        public event Action<bool> On_LevelEnded;
        public event Action<int> On_ScoreIncreased;
        public event Action<int> On_TimerChanged;

        /// <summary>The heading the player steers, None while it stands.</summary>
        public EDirection CurrentMoveDirection => moveDirection == Vector2.zero ? EDirection.None : Helpers.GetDirection(moveDirection);

        /// <summary>Starts the player in a level at a cell, at the level's speed.</summary>
        public void Init(SolnoNia_Level _level, Vector2Int _startGridPosition, float _speed)
        {
            if (level != null)
            {
                level.OnLevelEnded -= RelayLevelEnded;
                level.OnScoreIncrease -= RelayScoreIncreased;
                level.OnTimerChanged -= RelayTimerChanged;
            }
            level = _level;
            level.OnLevelEnded += RelayLevelEnded;
            level.OnScoreIncrease += RelayScoreIncreased;
            level.OnTimerChanged += RelayTimerChanged;
            startGridPosition = _startGridPosition;
            Init(_level.GetNavmesh(), _speed, _startGridPosition, moveDirection);
        }

        public void SetMoveDir(Vector2 _direction) => moveDirection = _direction;

        /// <summary>Stops steering; the player stands.</summary>
        public void Stop() => moveDirection = Vector2.zero;

        /// <summary>Turns the player around on its heading (once the frenzy speed kicks in).</summary>
        public void ForceTurnBack()
        {
            moveDirection = -moveDirection;
            OnUpdated -= ForceTurnBack;
        }

        /// <summary>One step of the player along its heading while it runs.</summary>
        public void Refresh()
        {
            if (!IsRunning) return;
            ManualMove(moveDirection);
            OnUpdated?.Invoke();
        }

        public override void OverrideBalancingData(SolnoNia_LevelBalancing _balancing) => speed = _balancing.playerSpeed;

        private void RelayLevelEnded(bool _hasWon) => On_LevelEnded?.Invoke(_hasWon);

        private void RelayScoreIncreased(int _score) => On_ScoreIncreased?.Invoke(_score);

        private void RelayTimerChanged(int _time) => On_TimerChanged?.Invoke(_time);
    }
}
