/*
 * Registers a Goose-based role for the Celebrity role type that only sets its display name,
 * spotlight text and difficulty.
 */
using Handlers.GameHandlers.PlayerHandlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine;
using UnityEngine.Scripting;
using Utilities;
using Logger = Utilities.Logger;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Celebrity)]
    public class Celebrity : Goose
    {
        public override string Name => "Celebrity";
        public override string SpotlightText => "Your new good friends are the Hunters.";
        public override int Difficulty => 0;
    }
}
