/*
 * Registers the Politician role as a Goose variant that changes only its displayed name, its
 * spotlight text and a difficulty of 0; everything else comes from Goose.
 */
using Handlers;
using Managers;
using Managers.PlayerManagers;
using UnityEngine.Scripting;

namespace Objects.PlayerRoles.Classic
{
    [Preserve]
    [RegisterRole(RoleType.Politician)]
    public class Politician : Goose
    {
        public override string Name => "Politician";

        public override string SpotlightText => "Use your Goose President Prediction quote to declare elections.\nUse your Goose President" +
                                                "Future quote to increase votes when declaring.\nVictory is achieved when you win an election";

        public override int Difficulty => 0;
    }
}
