/*
 * A killer role on the red Falcons team that cannot vent, vote, see in the dark or use secret
 * passageways, and whose tasks are real with no special tasks. Kill targeting is decided by
 * KillTargetPredicate, and GetKillButton exposes the kill button field.
 */
using System;
using Handlers.GameHandlers.PlayerHandlers;
using Managers.GameManagers;
using Managers.PlayerManagers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    [UnityEngine.Scripting.Preserve]
    [Managers.PlayerManagers.RegisterRole(RoleType.Falcon)]
    public partial class Falcon : ClassicRole, IKillerRole
    {
        /// <summary>
        /// Kill button for this role; made in Start (Falcon.Kill.cs).
        /// </summary>
        private UICooldownButton killButton;

        public override string Name => General.Phrases.Role_Falcon;

        public override string SpotlightText => General.Phrases.Role_Falcon_Spotlight;

        protected override bool CanVent => false;

        public override bool CanVote => false;

        public override Color Color => Color.red;

        protected override bool CanUseSecretPassageways => false;

        public override bool CanSeeInDark => false;

        public override bool TasksAreFake => false;

        public override bool CanHaveSpecialTasks => false;

        public override ESoundSFX IntroSound => ESoundSFX.IntroFalcon;

        public override string TeamName => General.Phrases.Team_Falcons;

        public override string EjectionText => General.Phrases.Ejected_Falcon;

        /// <summary>
        /// This is default(int), so the difficulty is 0.
        /// </summary>
        public override int Difficulty => default(System.Int32);

        /// <summary>
        /// The check compares the role reference, not the role type. A null target, a dead target
        /// or an entity holding this same Falcon instance returns false. Another living Falcon with
        /// its own role instance returns true.
        /// </summary>
        public bool KillTargetPredicate(PlayableEntity target) => target != null && target.PlayerRole != this && !target.IsDead;

        /// <summary>
        /// Returns the field as it stands, which is null until the button is assigned.
        /// </summary>
        public UIButton GetKillButton() => killButton;
    }
}
