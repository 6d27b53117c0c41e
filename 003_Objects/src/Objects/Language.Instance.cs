/*
 * Looks up a text by key. It indexes the current language's strings array by the key's enum value,
 * falls back to the English table when that entry is missing or empty, and falls back to the key's
 * name after that. Because the array is positional, the enum's member order must match the order
 * of each language's strings, and inserting a key in the middle shifts every later string onto the
 * wrong key. Language.Instance starts as American English and can be replaced.
 */
using System.Collections.Generic;

namespace Objects
{
    /// <summary>
    /// The keys of the language strings (a language's strings are in this order).
    /// </summary>
    public enum LocalizationKeys
    {
        /// <summary>
        /// The first member, so it is index 0 in a language's strings array.
        /// </summary>
        ANNOUNCE_KILLER_AND_VICTIM_INTRO__PART1_DEFAULT,
        ATOMIC_BREATH_ABILITY,
        ATOMIC_BREATH_CALLED,
        ATOMIC_BREATH_UNLOCKED,
        ATTACKED_AMOUNT_BUTTON,
        ATTACK_COUNT,
        COVET_INTRO,
        HAWK_DESCRIPTION,
        HAWK_EJECTION_TEXT,
        HAWK_INTRO,
        HAWK_TITLE,
        HITMAN_BECAME_WEAKER,
        HITMAN_DESCRIPTION,
        HITMAN_INTRO,
        HITMAN_INTRO_2,
        HITMAN_NO_OVERRIDE_SPOTLIGHTTEXT,
        HITMAN_RANDOM_KILL,
        HITMAN_TITLE,
        IDENTITY_THIEF_DESCRIPTION,
        IDENTITY_THIEF_RECOVER_ROLE_ANNOUNCMENT,
        IDENTITY_THIEF_TITLE,
        INVISIBILITY_DESCRIPTION,
        INVISIBILITY_MORPH_MESSAGE,
        INVISIBILITY_TITLE,
        JESTER_MOJO_YOUARE_PART1___PART2_BECOMING_DEFAULT,
        KILLER_TEAM_NAME,
        KNOWN_PEOPLE_TEXT,
        TROUBLE_MAKER_DESCRIPTION,
        TROUBLE_MAKER_KILL,
        TROUBLE_MAKER_TITLE,
    }

    /// <summary>
    /// The language the game is shown in, and its strings by key (the English text when the
    /// language has none).
    /// </summary>
    public partial class Language
    {
        /// <summary>
        /// Has an entry for every key shown; a key missing from this table would display its enum
        /// name.
        /// </summary>
        private static readonly Dictionary<LocalizationKeys, string> english = new Dictionary<LocalizationKeys, string>
        {
            { LocalizationKeys.ANNOUNCE_KILLER_AND_VICTIM_INTRO__PART1_DEFAULT, "{0} killed your target." },
            { LocalizationKeys.ATOMIC_BREATH_ABILITY, "Atomic Breath" },
            { LocalizationKeys.ATOMIC_BREATH_CALLED, "The hawk breathes fire!" },
            { LocalizationKeys.ATOMIC_BREATH_UNLOCKED, "Atomic Breath is ready." },
            { LocalizationKeys.ATTACKED_AMOUNT_BUTTON, "Attacked" },
            { LocalizationKeys.ATTACK_COUNT, "You attacked {0} times." },
            { LocalizationKeys.COVET_INTRO, "Gather votes to earn a kill." },
            { LocalizationKeys.HAWK_DESCRIPTION, "Blind the crew with your breath and hunt them down." },
            { LocalizationKeys.HAWK_EJECTION_TEXT, "was the Hawk." },
            { LocalizationKeys.HAWK_INTRO, "You are the Hawk." },
            { LocalizationKeys.HAWK_TITLE, "Hawk" },
            { LocalizationKeys.HITMAN_BECAME_WEAKER, "{0} killed your target; you are weaker now." },
            { LocalizationKeys.HITMAN_DESCRIPTION, "Kill {0}." },
            { LocalizationKeys.HITMAN_INTRO, "You were hired to kill a player." },
            { LocalizationKeys.HITMAN_INTRO_2, "Find your target." },
            { LocalizationKeys.HITMAN_NO_OVERRIDE_SPOTLIGHTTEXT, "Kill your target to win." },
            { LocalizationKeys.HITMAN_RANDOM_KILL, "anyone" },
            { LocalizationKeys.HITMAN_TITLE, "Hitman" },
            { LocalizationKeys.IDENTITY_THIEF_DESCRIPTION, "Steal the role of the winners." },
            { LocalizationKeys.IDENTITY_THIEF_RECOVER_ROLE_ANNOUNCMENT, "The identity thief stole a role." },
            { LocalizationKeys.IDENTITY_THIEF_TITLE, "Identity Thief" },
            { LocalizationKeys.INVISIBILITY_DESCRIPTION, "Turn invisible and strike unseen." },
            { LocalizationKeys.INVISIBILITY_MORPH_MESSAGE, "You take your killer's look." },
            { LocalizationKeys.INVISIBILITY_TITLE, "Invisibility" },
            { LocalizationKeys.JESTER_MOJO_YOUARE_PART1___PART2_BECOMING_DEFAULT, "Your target is dead; you are becoming someone else." },
            { LocalizationKeys.KILLER_TEAM_NAME, "Killers" },
            { LocalizationKeys.KNOWN_PEOPLE_TEXT, "Known" },
            { LocalizationKeys.TROUBLE_MAKER_DESCRIPTION, "Gather votes in the meetings to earn kills." },
            { LocalizationKeys.TROUBLE_MAKER_KILL, "Kill" },
            { LocalizationKeys.TROUBLE_MAKER_TITLE, "Lobbyist" },
        };

        /// <summary>The language the game is shown in (American English by default).</summary>
        public static Language Instance { get; set; } = new Language { abbreviation = "en", languageName = "English", id = "AmericanEnglish" };

        /// <summary>The key's string in this language, with the arguments put in its placeholders.</summary>
        public string GetString(LocalizationKeys key, params object[] args)
        {
            // Example: HAWK_TITLE is the eleventh member, so it reads strings[10].
            int index = (int)key;
            // If strings has only five entries, HAWK_TITLE fails the length check and returns
            // "Hawk"; a null or empty entry falls back the same way.
            string text = strings != null && index < strings.Length && !string.IsNullOrEmpty(strings[index])
                ? strings[index]
                : english.TryGetValue(key, out var fallback) ? fallback : key.ToString();
            // Format runs only when arguments are given, so a text with no arguments is returned
            // as it is. For example, GetString(ATTACK_COUNT, 3) gives "You attacked 3 times."; a
            // placeholder beyond the given arguments makes string.Format throw a FormatException.
            return args == null || args.Length == 0 ? text : string.Format(text, args);
        }
    }
}
