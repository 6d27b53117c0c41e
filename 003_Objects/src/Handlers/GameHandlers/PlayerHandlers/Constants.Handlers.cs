namespace Handlers.GameHandlers.PlayerHandlers
{
    public static partial class Constants
    {
        /// <summary>Seconds the jail door stays open before it locks itself.</summary>
        public const float JAIL_TIMEOUT_DURATION = 10f;

        /// <summary>The fewest friends that make a group (the impostor's intro differs then).</summary>
        public const int FMINGROUPSIZEMIN = 3;

        /// <summary>Seconds between the letters of a text printed out (when a screen has no delay of its own).</summary>
        public const float textPrintDelay = 0.05f;

        /// <summary>A forced win's reason; empty in a fair game (set only by a cheat, which gains nothing).</summary>
        public static string FORCEWIN = string.Empty;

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
