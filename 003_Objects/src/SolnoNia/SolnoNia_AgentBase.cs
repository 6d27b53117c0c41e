using System;
using UnityEngine;
using UnityEngine.UI;

namespace SolnoNia
{
    public abstract partial class SolnoNia_AgentBase : MonoBehaviour
    {
        /// <summary>
        /// These strings must match the skin material's shader property names exactly, or the
        /// colour writes have no visible effect.
        /// </summary>
        private const string CST_SHADER_PARAMETER_FEATHER = "_ColorOutputA1";
        private const string CST_SHADER_PARAMETER_FEATHERSUB = "_ColorOutputA2";
        private const string CST_SHADER_PARAMETER_EYES = "_ColorOutputB1";
        private const string CST_SHADER_PARAMETER_EYESSUB = "_ColorOutputB2";
        private const string CST_SHADER_PARAMETER_BEAK = "_ColorOutputC1";
        private const string CST_SHADER_PARAMETER_BEAKSUB = "_ColorOutputC2";
        private const string CST_SHADER_PARAMETER_EYESBG = "_ColorOutputD1";
        /// <summary>
        /// Animator parameter names; each must exist under the same name and type in the Animator
        /// controller used by "anim".
        /// </summary>
        private const string CST_ANIM_PARAMETER_ISMOVING = "isMoving";
        protected const string CST_ANIM_PARAMETER_MOVE_HORIZONTAL = "MoveX";
        protected const string CST_ANIM_PARAMETER_MOVE_VERTICAL = "MoveY";

        private const int CST_SECURITY_NODE_CHANGE_FRAME_COUNT = 2;

        /// <summary>
        /// One colour set per agent look; each colour feeds one of the shader colour outputs
        /// declared above.
        /// </summary>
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
        /// <summary>
        /// When set, frenzySkin is available as an alternative look alongside the indexed skins.
        /// </summary>
        [SerializeField] protected bool useFrenzySkin;
        [SerializeField] protected Skin frenzySkin;

        /// <summary>
        /// Per the tooltip, the turn distance is the larger of this value and one frame's move
        /// (speed * 0.01). At speed 3 a frame moves 0.03, so a value of 0.1 wins; at speed 20 the
        /// frame step of 0.2 wins.
        /// </summary>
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

        /// <summary>
        /// Per-agent material instance, kept apart from the shared material so one agent's colours
        /// do not leak onto others.
        /// </summary>
        protected Material generatedMaterial;

        /// <summary>
        /// Each subclass supplies its own movement step: player input or computer-driven path
        /// following.
        /// </summary>
        protected abstract bool Move(Vector2 _direction);

        public event Action<Node> OnNodeChanged
        {
            add { }
            remove { }
        }

        public event Action<SolnoNia_AgentBase> OnAgentKilled
        {
            add { }
            remove { }
        }

        protected float Speed => 0f;
        protected float MoveOffsetSecurity => 0f;

        protected void Awake() { }
        private void OnDestroy() { }

        protected void InitAnimation() { }

        public void UpdateAnimation() { }

        public void SetSpeedMuliplier(float _newMultiplier) { }
        public void SetAgentState(EAgentState _newState) { }

        protected virtual void OnAgentStateChanged() { }
        public virtual void OnTeleport() { }

        public virtual void OnDeath() { }

        protected void UpdateNode() { }

        /// <summary>
        /// Takes both the vector and the enum form of the same direction.
        /// </summary>
        protected bool IsValidMove(Vector2 _direction, EDirection _eDirection) => false;

        protected void ChangeColor(int _skinIndex) { }
        protected void UseSkin() { }
        protected void UseFrenzySkin() { }

        public EAgentState GetAgentState() => default(EAgentState);

        protected void OnDrawGizmosSelected() { }
    }
}
