using System;
using UnityEngine;

namespace InvasionOfMutantDucks_IO
{
    /// <summary>
    /// The player as the panel and the level drive it: plugged on a dummy controller (player 1 or
    /// 2), fed the stick each physics step, stopped and removed.
    /// </summary>
    public partial class InvasionOfMutantDucks_IO_AgentPlayer
    {
        [SerializeField] private EPlayerTeam team = EPlayerTeam.P1;

        public EPlayerTeam Team => team;

        /// <summary>The dummy this player is plugged on.</summary>
        public InvasionOfMutantDucks_IO_Dummy Controller { get; private set; }

        public event Action<InvasionOfMutantDucks_IO_AgentBase> OnKilled
        {
            add => OnAgentKilled += value;
            remove => OnAgentKilled -= value;
        }

        public void Setup(InvasionOfMutantDucks_IO_Dummy _controller)
        {
            Controller = _controller;
            _controller.Plug(this);
        }

        /// <summary>Starts the player in a level with the level's player stats, or the defaults.</summary>
        public void Init(InvasionOfMutantDucks_IO_Level _level)
        {
            InitPlayer(_level, _level.Config != null ? _level.Config.playerStats : EntityStats.PlayerDefault());
        }

        public void Destroy() => Stop(false);

        public void SetInputs(Vector2 _input) => Move(_input);

        public void DirectionStop()
        {
            if (TryGetComponent(out Rigidbody2D _rigidbody))
                _rigidbody.velocity = Vector2.zero;
            StopFire();
        }

        /// <summary>0 for player 1, 1 for player 2, as the dummy joined.</summary>
        public int GetControlledIndex() => Controller != null ? Controller.Index : 0;
    }
}
