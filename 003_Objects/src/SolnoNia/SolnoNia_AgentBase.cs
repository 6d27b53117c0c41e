/*
 * Shared base for the agents that walk a grid navmesh: it keeps the node nearest the agent, moves
 * the agent one fixed step at a time, feeds its animator and recolours its own material. Awake
 * runs first, giving the agent a copy of its image's material and a neutral animation. A subclass
 * then sets the navmesh, speed and start values and calls UpdateNode, after which its Move
 * override drives Step and UpdateAnimation. Node changes and deaths reach listeners through two
 * events, with each handler added at most once. Until the navmesh is set, UpdateNode and Step do
 * nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SolnoNia
{
    public abstract partial class SolnoNia_AgentBase : MonoBehaviour
    {
        private const string CST_SHADER_PARAMETER_FEATHER = "_ColorOutputA1";
        private const string CST_SHADER_PARAMETER_FEATHERSUB = "_ColorOutputA2";
        private const string CST_SHADER_PARAMETER_EYES = "_ColorOutputB1";
        private const string CST_SHADER_PARAMETER_EYESSUB = "_ColorOutputB2";
        private const string CST_SHADER_PARAMETER_BEAK = "_ColorOutputC1";
        private const string CST_SHADER_PARAMETER_BEAKSUB = "_ColorOutputC2";
        private const string CST_SHADER_PARAMETER_EYESBG = "_ColorOutputD1";
        private const string CST_ANIM_PARAMETER_ISMOVING = "isMoving";
        protected const string CST_ANIM_PARAMETER_MOVE_HORIZONTAL = "MoveX";
        protected const string CST_ANIM_PARAMETER_MOVE_VERTICAL = "MoveY";

        private const int CST_SECURITY_NODE_CHANGE_FRAME_COUNT = 2;

        [Serializable]
        public struct Skin
        {
            public Color featherColor;
            public Color eyesColor;
            public Color beakColor;
            public Color eyesBGColor;
        }

        [Separator("Refs", true)]
        [SerializeField] private Image imageRenderer;
        [SerializeField] protected CircleCollider2D physicCollider;
        [SerializeField] protected Animator anim;

        [Separator("Tweaks", true)]
        [SerializeField] protected Skin[] skins;
        [SerializeField] protected bool useFrenzySkin;
        [SerializeField] protected Skin frenzySkin;

        [Tooltip("Distance from node to turn. We take the max value between a move distance between 2 frames [speed * fixed framerate (0.01f)] and this value")]
        [SerializeField][PositiveValueOnly] protected float distanceToTurn;

        protected Action<Node> onNodeChanged;
        protected Action<SolnoNia_AgentBase> onAgentKilled;

        protected SolnoNia_Navmesh navmesh;
        protected float speed;
        protected float speedMultiplier;

        protected Vector2Int startGridPosition;
        protected Vector2 startDirection;

        protected Skin skin;
        protected Node node;
        protected Vector2Int gridPos;
        protected EDirection lastDirection;
        protected EAgentState agentState;

        private Vector2 lastAnimMovePosition;

        protected Material generatedMaterial;

        protected abstract bool Move(Vector2 _direction);

        public event Action<Node> OnNodeChanged
        {
            // Removing before adding means a handler subscribed twice is still called only once
            // per event.
            add { onNodeChanged -= value; onNodeChanged += value; }
            remove { onNodeChanged -= value; }
        }

        public event Action<SolnoNia_AgentBase> OnAgentKilled
        {
            add { onAgentKilled -= value; onAgentKilled += value; }
            remove { onAgentKilled -= value; }
        }

        /// <summary>
        /// speedMultiplier starts at 1 in Awake, so Speed equals speed until SetSpeedMuliplier
        /// changes it; with distanceToTurn 0.5 and Speed 100, MoveOffsetSecurity is max(0.5, 1) =
        /// 1.
        /// </summary>
        protected float Speed => speed * speedMultiplier;
        // The turn distance: the larger of distanceToTurn and one fixed step's move.
        protected float MoveOffsetSecurity => Mathf.Max(distanceToTurn, Speed * 0.01f);

        protected void Awake()
        {
            speedMultiplier = 1f;
            // Each agent draws with its own copy of the material, so its colours stay its own.
            if (imageRenderer != null && imageRenderer.material != null)
            {
                generatedMaterial = new Material(imageRenderer.material);
                imageRenderer.material = generatedMaterial;
            }
            InitAnimation();
        }

        private void OnDestroy()
        {
            // The copy made in Awake belongs to this agent, so it is destroyed along with it.
            if (generatedMaterial != null)
                Destroy(generatedMaterial);
        }

        protected void InitAnimation()
        {
            // Resetting the baseline means the next UpdateAnimation measures movement from here,
            // not from where the agent stood before.
            lastAnimMovePosition = transform.position;
            if (anim == null)
                return;
            anim.SetBool(CST_ANIM_PARAMETER_ISMOVING, false);
            // Until the agent moves, the animator faces startDirection.
            anim.SetFloat(CST_ANIM_PARAMETER_MOVE_HORIZONTAL, startDirection.x);
            anim.SetFloat(CST_ANIM_PARAMETER_MOVE_VERTICAL, startDirection.y);
        }

        /// <summary>The animation follows the agent's move since the last update: moving or not, and which way.</summary>
        public void UpdateAnimation()
        {
            // The baseline is updated even without an animator, so the next delta covers only one
            // update.
            Vector2 _move = (Vector2)transform.position - lastAnimMovePosition;
            lastAnimMovePosition = transform.position;
            if (anim == null)
                return;
            bool _isMoving = _move.sqrMagnitude > 0f;
            anim.SetBool(CST_ANIM_PARAMETER_ISMOVING, _isMoving);
            if (_isMoving)
            {
                // The move is turned into one EDirection and back into its vector, so the animator
                // is given that direction's vector rather than the raw delta.
                Vector2 _direction = Helpers.GetDirectionVector(Helpers.GetDirection(_move));
                anim.SetFloat(CST_ANIM_PARAMETER_MOVE_HORIZONTAL, _direction.x);
                anim.SetFloat(CST_ANIM_PARAMETER_MOVE_VERTICAL, _direction.y);
            }
        }

        public void SetSpeedMuliplier(float _newMultiplier) { speedMultiplier = _newMultiplier; }

        public void SetAgentState(EAgentState _newState)
        {
            // Setting the same state again does not call OnAgentStateChanged.
            if (agentState == _newState)
                return;
            agentState = _newState;
            OnAgentStateChanged();
        }

        /// <summary>A hook for the agents whose look or behaviour changes with their state.</summary>
        protected virtual void OnAgentStateChanged() { }

        /// <summary>Taken through a teleporter: the agent is on the node where it came out.</summary>
        public virtual void OnTeleport() { UpdateNode(); }

        /// <summary>Killed: the agent is out of play and the level hears of it.</summary>
        public virtual void OnDeath()
        {
            ChangeActivityState(false);
            onAgentKilled?.Invoke(this);
        }

        /// <summary>The agent's node is the one nearest its place; a new one is told to the listeners.</summary>
        protected void UpdateNode()
        {
            if (navmesh == null)
                return;
            Vector2Int _gridPos = navmesh.GetNearestNodePos(transform.position);
            // The lookup is skipped while the nearest grid position is unchanged; on the first
            // call node is null, so it always runs.
            if (node != null && _gridPos == gridPos)
                return;
            // A position with no node leaves node and gridPos as they were, and no listener is
            // told.
            if (!navmesh.HasNode(_gridPos, out Node _node))
                return;
            gridPos = _gridPos;
            node = _node;
            onNodeChanged?.Invoke(node);
        }

        protected bool IsValidMove(Vector2 _direction, EDirection _eDirection)
        {
            // No node or a zero direction means no move; EDirection.None and any other value fall
            // to the default and are refused.
            if (node == null || _direction == Vector2.zero)
                return false;
            switch (_eDirection)
            {
                case EDirection.Left: return node.IsLeftWalkable;
                case EDirection.Up: return node.IsUpWalkable;
                case EDirection.Right: return node.IsRightWalkable;
                case EDirection.Down: return node.IsDownWalkable;
                default: return false;
            }
        }

        /// <summary>
        /// One step along the direction: the agent turns only on a node (within the turn distance)
        /// where the way is open, keeps on its heading between nodes (it may turn back at any time),
        /// and stops on a node where its way is walled. Answers whether it moved.
        /// </summary>
        protected bool Step(Vector2 _direction)
        {
            if (navmesh == null || _direction == Vector2.zero)
                return false;
            UpdateNode();
            EDirection _eDirection = Helpers.GetDirection(_direction);
            Vector2 _nodePosition = navmesh.GridToWorld(gridPos);
            // Being on a node means lying within MoveOffsetSecurity of the centre of the nearest
            // node.
            bool _onNode = Vector2.Distance(transform.position, _nodePosition) <= MoveOffsetSecurity;
            // Between nodes a sideways request is ignored and the heading kept: heading Right, a
            // request for Up becomes Right, while Left, the opposite, is taken at once. With no
            // heading yet, any direction is taken.
            if (!_onNode && _eDirection != lastDirection && !Helpers.IsOppositeDirection(_eDirection, lastDirection) && lastDirection != EDirection.None)
                _eDirection = lastDirection;
            else if (_onNode)
            {
                if (!IsValidMove(Helpers.GetDirectionVector(_eDirection), _eDirection))
                {
                    // A walled way stops the agent on the node's centre, and lastDirection stays
                    // as it was.
                    transform.position = _nodePosition;
                    return false;
                }
                if (_eDirection != lastDirection)
                    transform.position = _nodePosition;
            }
            lastDirection = _eDirection;
            // Each step moves Speed times the fixed time step: Speed 100 with a fixedDeltaTime of
            // 0.02 moves the agent 2 units.
            transform.position += (Vector3)(Helpers.GetDirectionVector(_eDirection) * (Speed * Time.fixedDeltaTime));
            // The node is checked again after moving, so listeners hear of a new node on the step
            // that reached it.
            UpdateNode();
            return true;
        }

        protected void ChangeColor(int _skinIndex)
        {
            if (skins == null || skins.Length == 0)
                return;
            // An out-of-range index is clamped: with three skins, 5 picks skin 2 and -1 picks skin
            // 0.
            skin = skins[Mathf.Clamp(_skinIndex, 0, skins.Length - 1)];
            UseSkin();
        }

        protected void UseSkin() { ApplySkin(skin); }

        protected void UseFrenzySkin()
        {
            // Without a frenzy skin, the agent keeps its current colours.
            if (useFrenzySkin)
                ApplySkin(frenzySkin);
        }

        /// <summary>The skin's colours feed the material's colour outputs.</summary>
        private void ApplySkin(Skin _skin)
        {
            if (generatedMaterial == null)
                return;
            // Each colour is written to both its main and its sub output.
            generatedMaterial.SetColor(CST_SHADER_PARAMETER_FEATHER, _skin.featherColor);
            generatedMaterial.SetColor(CST_SHADER_PARAMETER_FEATHERSUB, _skin.featherColor);
            generatedMaterial.SetColor(CST_SHADER_PARAMETER_EYES, _skin.eyesColor);
            generatedMaterial.SetColor(CST_SHADER_PARAMETER_EYESSUB, _skin.eyesColor);
            generatedMaterial.SetColor(CST_SHADER_PARAMETER_BEAK, _skin.beakColor);
            generatedMaterial.SetColor(CST_SHADER_PARAMETER_BEAKSUB, _skin.beakColor);
            generatedMaterial.SetColor(CST_SHADER_PARAMETER_EYESBG, _skin.eyesBGColor);
        }

        public EAgentState GetAgentState() => agentState;

        /// <summary>An editor gizmo; nothing is drawn here.</summary>
        protected void OnDrawGizmosSelected() { }
    }
}
