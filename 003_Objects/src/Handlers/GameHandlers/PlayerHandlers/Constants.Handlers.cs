namespace Handlers.GameHandlers.PlayerHandlers
{
    public static partial class Constants
    {
        /// <summary>Seconds the jail door stays open before it locks itself.</summary>
        public const float JAIL_TIMEOUT_DURATION = 10f;

        /// <summary>The roles of the gallows mode, as a role stores its game role.</summary>
        public enum GGDRole
        {
            None,
            Peasant,
            Executioner,
            Gallowmancer,
            Actor,
            Alchemist,
            Amnesiac,
            Aristocrat,
            Baker,
            Blacksmith,
            Blacksmiths,
            Detective,
            Fisherman,
            Gamhammer,
            Instigator,
            Jester,
            Mirth,
            MossMirth,
            Physician,
            Politician,
            Practitioner,
            Sleuth,
            Soldier,
            Twin,
            Undertaker
        }
    }
}
