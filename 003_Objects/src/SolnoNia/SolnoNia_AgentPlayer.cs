using UnityEngine;

namespace SolnoNia
{
    public partial class SolnoNia_AgentPlayer : SolnoNia_AgentBase
    {
        /// <summary>
        /// Sound effects and their audio source are per agent type, so the player and chasers hold
        /// separate references.
        /// </summary>
        [SerializeField] protected Prefabs.UI.Task_Panels.Common.FastSFXGroup sfx;
        [SerializeField] private AudioSource audioSource;

        /// <summary>
        /// Takes an explicit start direction, whereas the chaser is given a target to follow.
        /// </summary>
        public void Init(SolnoNia_Navmesh _navmesh, float _speed, Vector2Int _startGridPosition, Vector2 _startDirection)
        {
        }

        private void InitFirstDirection()
        {
        }

        /// <summary>
        /// Public entry for player-steered movement; the returned bool reports whether the move was
        /// made.
        /// </summary>
        public bool ManualMove(Vector2 _direction) => false;

        protected override bool Move(Vector2 _direction) => false;

        private void NodeChanged(Node _node)
        {
        }
    }
}
