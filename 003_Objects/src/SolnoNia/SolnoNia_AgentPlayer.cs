/*
 * The player's agent: Init places it on the navmesh, sets its heading from the start direction and
 * hooks a footstep sound to node changes. ManualMove is the public way to step the player, and it
 * also updates the animation.
 */
using UnityEngine;

namespace SolnoNia
{
    public partial class SolnoNia_AgentPlayer : SolnoNia_AgentBase
    {
        [SerializeField] protected Prefabs.UI.Task_Panels.Common.FastSFXGroup sfx;
        [SerializeField] private AudioSource audioSource;

        public void Init(SolnoNia_Navmesh _navmesh, float _speed, Vector2Int _startGridPosition, Vector2 _startDirection)
        {
            navmesh = _navmesh;
            speed = _speed;
            startGridPosition = _startGridPosition;
            startDirection = _startDirection;
            Spawn();
            node = null;
            UpdateNode();
            InitFirstDirection();
            InitAnimation();
            // Removing before adding keeps a second Init from hooking NodeChanged twice.
            OnNodeChanged -= NodeChanged;
            OnNodeChanged += NodeChanged;
        }

        /// <summary>The player heads the way it starts facing (standing when it faces none).</summary>
        private void InitFirstDirection()
        {
            // The start direction is turned into one EDirection; a zero vector leaves the player
            // with no heading.
            lastDirection = startDirection == Vector2.zero ? EDirection.None : Helpers.GetDirection(startDirection);
            if (startDirection != Vector2.zero)
                SetMoveDir(Helpers.GetDirectionVector(lastDirection));
        }

        public bool ManualMove(Vector2 _direction) => Move(_direction);

        protected override bool Move(Vector2 _direction)
        {
            bool _moved = Step(_direction);
            UpdateAnimation();
            return _moved;
        }

        /// <summary>Each new node the player reaches gives a step of its footsteps.</summary>
        private void NodeChanged(Node _node)
        {
            // Nothing plays when the group lacks a "Step" sound.
            if (sfx != null && sfx.Contains("Step"))
                sfx.PlayFastSFX("Step");
        }
    }
}
