using System.Collections.Generic;
using UnityEngine;

namespace SolnoNia
{
    public partial class SolnoNia_AgentAI : SolnoNia_AgentBase
    {
        /// <summary>
        /// Contact is tested within contactRadius, only against the layers in layerMaskContact.
        /// </summary>
        [Separator("Contact", true)]
        [SerializeField] private float contactRadius;
        [SerializeField] private LayerMask layerMaskContact;

        [Separator("Tuto", true)]
        [SerializeField] private SolnoNia_Arrow arrow;

        private Transform target;

        /// <summary>
        /// Nodes still to traverse; path recomputation refreshes this list.
        /// </summary>
        private List<Node> path;

        private int recomputePathCounter;

        private bool continueMovingToExit;

        private Vector2 lastExitDirection;

        [SerializeField] private Prefabs.UI.Task_Panels.Common.FastSFXGroup sfx;
        [SerializeField] private AudioSource audioSource;

        /// <summary>
        /// Unlike the player, the chaser takes a target Transform instead of a start direction.
        /// </summary>
        public void Init(SolnoNia_Navmesh _navmesh, float _speed, Vector2Int _startGridPosition, Transform _target)
        {
        }

        private void InitFirstDirection()
        {
        }

        protected override bool Move(Vector2 _direction) => false;

        public void RecomputePath(bool _forceRecompute = false)
        {
        }

        private void AddSecurePathNode(List<Node> _newPath)
        {
        }

        private bool IsInTheMiddleOfTeleportation() => false;

        public bool Refresh() => false;

        protected override void OnAgentStateChanged()
        {
        }

        public override void OnTeleport()
        {
        }

        /// <summary>
        /// Passed by ref so contact checks can update the caller's alive flag in place.
        /// </summary>
        public void CheckContacts(ref bool _isAlive)
        {
        }

        public void ShowArrow(bool _state)
        {
        }
    }
}
