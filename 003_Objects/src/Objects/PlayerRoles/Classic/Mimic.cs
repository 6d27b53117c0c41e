/*
 * Registers the Mimic as a Goose variant that only sets its name, spotlight text and difficulty of
 * 5, and allows secret passageways.
 */
using Handlers.GameHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic {
    [Preserve]
    [RegisterRole(RoleType.Mimic)]
    public class Mimic : Goose {
        public override string Name => "Mimic";
        public override string SpotlightText => "Like a bug.";

        protected override bool CanUseSecretPassageways => true;
        public override int Difficulty => 5;
    }
}
