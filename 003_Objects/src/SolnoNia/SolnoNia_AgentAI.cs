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

        /// <summary>Steps between two workings-out of the way to the target.</summary>
        private const int CST_RECOMPUTE_PATH_STEPS = 10;

        private bool continueMovingToExit;

        private Vector2 lastExitDirection;

        [SerializeField] private Prefabs.UI.Task_Panels.Common.FastSFXGroup sfx;
        [SerializeField] private AudioSource audioSource;

        /// <summary>
        /// Unlike the player, the chaser takes a target Transform instead of a start direction.
        /// </summary>
        public void Init(SolnoNia_Navmesh _navmesh, float _speed, Vector2Int _startGridPosition, Transform _target)
        {
            navmesh = _navmesh;
            speed = _speed;
            startGridPosition = _startGridPosition;
            target = _target;
            Spawn();
            node = null;
            UpdateNode();
            InitFirstDirection();
            InitAnimation();
            continueMovingToExit = false;
            RecomputePath(true);
        }

        /// <summary>The chaser starts off along the first open way of its node.</summary>
        private void InitFirstDirection()
        {
            lastDirection = EDirection.None;
            if (node == null)
                return;
            foreach (EDirection _direction in new[] { EDirection.Up, EDirection.Left, EDirection.Down, EDirection.Right })
                if (IsValidMove(Helpers.GetDirectionVector(_direction), _direction))
                {
                    startDirection = Helpers.GetDirectionVector(_direction);
                    return;
                }
        }

        protected override bool Move(Vector2 _direction)
        {
            bool _moved = Step(_direction);
            UpdateAnimation();
            return _moved;
        }

        /// <summary>
        /// The way to the target is worked out again every so many steps (at once when forced or
        /// when the chaser has no way left).
        /// </summary>
        public void RecomputePath(bool _forceRecompute = false)
        {
            if (navmesh == null || target == null)
                return;
            if (!_forceRecompute && --recomputePathCounter > 0 && path != null && path.Count > 1)
                return;
            recomputePathCounter = CST_RECOMPUTE_PATH_STEPS;
            if (navmesh.HasFoundPath(gridPos, navmesh.GetNearestNodePos(target.position), out List<Node> _newPath))
            {
                AddSecurePathNode(_newPath);
                path = _newPath;
            }
        }

        /// <summary>The way starts from the chaser's own node, so it reaches its middle before turning.</summary>
        private void AddSecurePathNode(List<Node> _newPath)
        {
            if (_newPath != null && node != null && (_newPath.Count == 0 || _newPath[0] != node))
                _newPath.Insert(0, node);
        }

        private bool IsInTheMiddleOfTeleportation() => continueMovingToExit;

        /// <summary>
        /// One step of the chaser along its way to the target, then its contacts; answers whether it
        /// is still alive.
        /// </summary>
        public bool Refresh()
        {
            if (!IsRunning)
                return IsAlive();

            Vector2 _direction = lastDirection == EDirection.None ? startDirection : Helpers.GetDirectionVector(lastDirection);
            if (IsInTheMiddleOfTeleportation())
                _direction = lastExitDirection;
            else
            {
                RecomputePath();
                int _index = path != null && node != null ? path.IndexOf(node) : -1;
                if (_index >= 0 && _index < path.Count - 1)
                    _direction = navmesh.GridToWorld(path[_index + 1].Pos) - navmesh.GridToWorld(node.Pos);
            }
            Move(_direction);

            bool _isAlive = true;
            CheckContacts(ref _isAlive);
            return _isAlive;
        }

        protected override void OnAgentStateChanged()
        {
            // Frightened (in the frenzy), the chaser takes its frenzy look.
            if (agentState == EAgentState.Frenzy)
                UseFrenzySkin();
            else
                UseSkin();
        }

        public override void OnTeleport()
        {
            base.OnTeleport();
            continueMovingToExit = false;
            RecomputePath(true);
        }

        /// <summary>
        /// Passed by ref so contact checks can update the caller's alive flag in place.
        /// </summary>
        public void CheckContacts(ref bool _isAlive)
        {
            // Touching the player: in the frenzy the chaser is caught, otherwise it catches.
            foreach (Collider2D _hit in Physics2D.OverlapCircleAll(transform.position, contactRadius, layerMaskContact))
            {
                SolnoNia_AgentPlayer _player = _hit.GetComponentInParent<SolnoNia_AgentPlayer>();
                if (_player == null || !_player.IsAlive())
                    continue;
                if (agentState == EAgentState.Frenzy)
                {
                    if (sfx != null && sfx.Contains("Eaten"))
                        sfx.PlayFastSFX("Eaten");
                    OnDeath();
                    _isAlive = false;
                }
                else
                {
                    _player.OnDeath();
                }
                return;
            }
        }

        /// <summary>The tutorial's arrow over the chaser, shown or hidden.</summary>
        public void ShowArrow(bool _state)
        {
            if (arrow == null)
                return;
            if (_state)
            {
                arrow.SetPosition(transform.position);
                arrow.Show();
            }
            else
            {
                arrow.Hide();
            }
        }
    }
}
