using System;

namespace Velnodex.Temple.Friendships
{
    /// <summary>
    /// The friendship wait of the new-year event: the translation keys of its timer text, and the
    /// text pattern for the time left.
    /// </summary>
    public static class FriendshipManager
    {
        /// <summary>The timer line: the pattern ({0}) filled with the minutes ({1}) and the unit or seconds ({2}).</summary>
        public const string CST_NEW_YEAR_TIMER_TEXT = "NEW_YEAR_TIMER_TEXT";

        /// <summary>The text shown when less than a second is left.</summary>
        public const string CST_NEW_YEAR_TIMER_TEXT_LOWER_LIMIT = "NEW_YEAR_TIMER_TEXT_LOWER_LIMIT";

        /// <summary>The unit word for one minute, and for several.</summary>
        public const string CST_NEW_YEAR_TIMER_TEXT_UNIT_SINGULAR = "NEW_YEAR_TIMER_TEXT_UNIT_SINGULAR";
        public const string CST_NEW_YEAR_TIMER_TEXT_UNIT_PLURAL = "NEW_YEAR_TIMER_TEXT_UNIT_PLURAL";

        /// <summary>The pattern for a wait of a minute or more (minutes and a unit word), and for less (minutes and seconds).</summary>
        public const string CST_NEW_YEAR_TIMER_TEXT_MINUTES = "NEW_YEAR_TIMER_TEXT_MINUTES";
        public const string CST_NEW_YEAR_TIMER_TEXT_SECONDS = "NEW_YEAR_TIMER_TEXT_SECONDS";

        /// <summary>The translated pattern for the time left: minutes with a unit word from a minute on, else minutes and seconds.</summary>
        public static string EvaluateKey(TimeSpan time) =>
            TranslationManager.Instance.GetKey(time.TotalMinutes >= 1 ? CST_NEW_YEAR_TIMER_TEXT_MINUTES : CST_NEW_YEAR_TIMER_TEXT_SECONDS);
    }
}
