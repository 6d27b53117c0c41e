/*
 * Keeps role spotlight lines as English compile-time constants; unlike the settings texts, they
 * are literal text rather than translation keys, and a change reaches callers only when they are
 * recompiled.
 */
namespace Managers
{
    /// <summary>
    /// The game's general texts.
    /// </summary>
    public static class GeneralStrings
    {
        /// <summary>The roles' spotlight lines.</summary>
        public static class Spotlights
        {
            public const string SensorSpotlightText = "Scan the map to find the others.";
            public const string SerialKillerSpotlightText = "Kill them all, one by one.";
            public const string SheriffSpotlightText = "Shoot the killers before they strike.";
            public const string SilencerSpotlightText = "Silence a player before the meeting.";
            public const string SilencerOverrideSpotlightText = "The silenced player can't speak in the meeting.";
        }
    }
}
