using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles
{
    /// <summary>
    /// A role's own HUD: the spotlight's view distance, the round timer, the scope crosshair and
    /// the player's background colour.
    /// </summary>
    public class RoleUI
    {
        /// <summary>How far the spotlight reaches around the player.</summary>
        public float SpotlightViewDist = 5f;

        public bool TimeHUDShown { get; private set; }

        /// <summary>What the scope crosshair sits on (null: the player itself), its size, and whether it shows and tracks.</summary>
        public object CrosshairScopeTarget { get; private set; }
        public float CrosshairScopeSize { get; private set; }
        public bool CrosshairScopeShown { get; private set; }
        public bool CrosshairScopeTracks { get; private set; }

        public Color PlayerBGColor { get; private set; } = Color.white;

        public bool DuckInitialized { get; private set; }

        public void EnableTimeHUD() => TimeHUDShown = true;

        public void DisableTimeHUD() => TimeHUDShown = false;

        public void ShowCrosshairScope(object target, float size, bool shown, bool tracks)
        {
            CrosshairScopeTarget = target;
            CrosshairScopeSize = size;
            CrosshairScopeShown = shown;
            CrosshairScopeTracks = tracks;
        }

        /// <summary>Sets the HUD up for a duck: the crosshair is put away.</summary>
        public void InitializeDuck()
        {
            DuckInitialized = true;
            CrosshairScopeShown = false;
        }

        public void SetPlayerBGColor(Color color) => PlayerBGColor = color;
    }

    /// <summary>The role's state: whether its holder is a clone (a copy another player plays).</summary>
    public class RoleState
    {
        public bool IsClone;
    }

    /// <summary>The holder's animations, played through its animator.</summary>
    public class RoleAnimation
    {
        private readonly GGDRole role;

        public RoleAnimation(GGDRole role) => this.role = role;

        private Animator Animator => role.Owner != null ? role.Owner.GetComponentInChildren<Animator>() : role.GetComponentInChildren<Animator>();

        /// <summary>Plays the feedback the message names (the animator trigger of that name) on the layer.</summary>
        public void PlayFeedbackByMessage(string message, int layer)
        {
            var animator = Animator;
            if (animator != null) animator.SetTrigger(message);
        }

        public void SetBool(string parameter, bool value)
        {
            var animator = Animator;
            if (animator != null) animator.SetBool(parameter, value);
        }
    }

    /// <summary>
    /// What the hide-and-seek roles read of a role: its HUD, its state, its animations, whether
    /// this client plays it, its look, its movement buttons and its anchors.
    /// </summary>
    public abstract partial class GGDRole
    {
        private RoleUI roleUI;
        private RoleAnimation roleAnimation;
        private Transform roleAnchors;

        public RoleUI UI => roleUI ??= new RoleUI();

        public RoleState State { get; } = new RoleState();

        public RoleAnimation Animation => roleAnimation ??= new RoleAnimation(this);

        /// <summary>Whether this client plays the role (it is the actor).</summary>
        public bool IsActor => IsLocalPlayer;

        /// <summary>Whether the role may cast its skill on the map.</summary>
        public bool CanCastSkillInMap { get; set; }

        /// <summary>Whether the holder may jump, and use vents, now.</summary>
        protected bool isJumpAvailable = true;
        protected bool isVentAvailable = true;

        /// <summary>The points around the holder the role's effects anchor to (six, made the first time they are asked for).</summary>
        public Transform anchors
        {
            get
            {
                if (roleAnchors != null) return roleAnchors;
                roleAnchors = new GameObject("Anchors").transform;
                roleAnchors.SetParent(Owner != null ? Owner.transform : transform, false);
                for (int i = 0; i < 6; i++) new GameObject("Anchor " + i).transform.SetParent(roleAnchors, false);
                return roleAnchors;
            }
        }

        /// <summary>Puts the texture on the holder's material of that index.</summary>
        protected void SetTexture(int materialIndex, Texture texture)
        {
            var renderer = Owner != null ? Owner.GetComponentInChildren<Renderer>() : null;
            if (renderer == null || renderer.materials == null || materialIndex >= renderer.materials.Length) return;
            renderer.materials[materialIndex].mainTexture = texture;
        }

        /// <summary>Shows the movement buttons (jump, vent) the holder may use now.</summary>
        protected void SetupMovementButton()
        {
            UIButton jump = HootAndSeek.UI_ButtonsController.GetButtonByKeyID(HootAndSeek.CInputs.CTRLS_JUMP);
            if (jump != null) jump.gameObject.SetActive(isJumpAvailable);
            UIButton vent = HootAndSeek.UI_ButtonsController.GetButtonByKeyID(HootAndSeek.CInputs.CTRLS_VENT);
            if (vent != null) vent.gameObject.SetActive(isVentAvailable);
        }

        /// <summary>Lets the holder's body go limp (its animator stops) or takes it back.</summary>
        protected void ToggleRagDollMode(bool on)
        {
            var animator = Owner != null ? Owner.GetComponentInChildren<Animator>() : null;
            if (animator != null) animator.enabled = !on;
        }

        /// <summary>The holder stops spinning.</summary>
        public void StopSpinning() => Animation.SetBool("Spinning", false);
    }
}
