/*
 * Implements the Snoop role, a Goose registered for RoleType.Snoop. Start takes its in-map casting
 * permission from ability data index 1, and hides the spotlight by saving its view distance and
 * setting it to zero, which OnDestroy restores. Round start (gated on the HNS waiting state, or
 * run for a clone) disables its circle collider and shows the time HUD and a crosshair scope, and
 * entering or leaving a vent toggles that HUD and plays the hole feedbacks.
 */
using Objects.PlayerRoles.HootAndSeek;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.VentHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    [UnityEngine.Scripting.Preserve]
    [Managers.PlayerManagers.RegisterRole(RoleType.Snoop)]
    public class Snoop : Goose
    {
        /// <summary>
        /// Spotlight view distance saved in Start so that OnDestroy can put it back.
        /// </summary>
        private float stockViewDist;

        public override string Name
        {
            get
            {
                return "";
            }
        }

        public override string SpotlightText
        {
            get
            {
                return "";
            }
        }

        protected override bool CanVent => false;

        protected override int VentCooldown => 0;

        /// <summary>
        /// The vent anchor is the sixth child of anchors (index 5).
        /// </summary>
        protected override Transform VentAnchor => this.anchors.GetChild(5);

        public override int Difficulty => 0;

        public override void Start()
        {
            base.Start();
            AbilityData abilityDataByIndex = AbilityManager.Instance.GetAbilityDataByIndex(1);
            // Casting in the map is allowed only when ability index 1 reports Available.
            this.CanCastSkillInMap = abilityDataByIndex.ability == ECanCastSkillInMap.Available;
            UI_DuckIcon uI_DuckIcon = UI_DuckIcon.Instance;
            uI_DuckIcon.SetRoleIcon(null);
            this.stockViewDist = this.UI.SpotlightViewDist;
            this.UI.SpotlightViewDist = 0f;
        }

        public override void OnStartRound()
        {
            if (!Manager_HNS.Instance.State.IsWaitingForRound || base.State.IsClone)
            {
                base.OnStartRound();
                // The collider is turned off, spinning is stopped, and a crosshair scope is shown
                // with the value 0.81.
                base.GetComponent<CircleCollider2D>().enabled = false;
                this.StopSpinning();
                this.UI.EnableTimeHUD();
                this.UI.ShowCrosshairScope(null, 0.81f, true, true);
            }
        }

        public override void OnDestroy()
        {
            this.UI.SpotlightViewDist = this.stockViewDist;
            base.OnDestroy();
        }

        public override void OnEnterVent(VentHandler vent, bool setCooldown = true)
        {
            base.OnEnterVent(vent, setCooldown);
            // The time HUD is hidden while inside a vent, and OnExitVent shows it again.
            this.UI.DisableTimeHUD();
            UI_DuckIcon.Instance.SetRoleIcon(null);
            base.Animation.PlayFeedbackByMessage("EnterHoleFeedback", 0);
        }

        public override void OnExitVent(VentHandler vent, bool setCooldown = true)
        {
            base.OnExitVent(vent, setCooldown);
            this.UI.EnableTimeHUD();
            UI_DuckIcon.Instance.SetRoleIcon(null);
            base.Animation.PlayFeedbackByMessage("ExitHoleFeedback", 0);
        }
    }
}
