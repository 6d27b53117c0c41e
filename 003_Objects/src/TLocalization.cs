/*
 * Fetches a text by key from Localization. When arguments are given, it either substitutes them
 * into numbered placeholders or tacks them onto the end of the text. The nested loc.T class only
 * supplies key strings to pass in. Placeholder indexes are positions in the argument array, and
 * any index the array cannot cover stays in the text untouched.
 */
using System;
using System.Text.RegularExpressions;

/// <summary>
/// Texts by key with their values filled in. A text marks a value with {0}, {1}... or with
/// {[0]}, {[1]}...; a text that names no value gets the values after it, one space apart.
/// </summary>
public static class TLocalization
{
    /// <summary>
    /// Matches a brace, an optional opening square bracket, one or more digits, an optional closing
    /// bracket and a brace, with group 1 carrying the digits. Each bracket is optional on its own,
    /// so {[2} and {2]} match as well.
    /// </summary>
    private static readonly Regex Placeholder = new Regex(@"\{\[?(\d+)\]?\}");

    public static string Get(string key) => Localization.Get(key);

    public static string Get(string key, object[] args)
    {
        string text = Localization.Get(key);
        // With no arguments the stored text comes back as it is, so a text containing {0} shows
        // the braces literally.
        if (args == null || args.Length == 0)
            return text;
        // The arguments are appended only when not a single placeholder is present: "Level" with {
        // 5, "up" } gives "Level 5 up". A null argument converts to an empty string and leaves a
        // doubled space.
        if (!Placeholder.IsMatch(text))
            return text + " " + string.Join(" ", Array.ConvertAll(args, arg => Convert.ToString(arg)));
        return Placeholder.Replace(text, match =>
        {
            // Each match is looked up on its own, so indexes may repeat or come out of order: "{1}
            // of {0}" with { 3, 4 } gives "4 of 3".
            int index = int.Parse(match.Groups[1].Value);
            // An index at or past args.Length keeps the original token: "{2}" with two arguments
            // stays "{2}", and "{[2]}" keeps its brackets.
            return index < args.Length ? Convert.ToString(args[index]) : match.Value;
        });
    }
}

namespace loc
{
    /// <summary>The keys of the texts of the daily check-in and its streak.</summary>
    public static class T
    {
        /// <summary>
        /// Every value is identical to its constant's name, so passing one of these to
        /// TLocalization.Get looks up the key spelled exactly like the identifier.
        /// </summary>
        public const string general_press_here_to_view_your_streak_rewards_bonus = "general_press_here_to_view_your_streak_rewards_bonus";
        public const string general_select_here_to_recieve_your_streak_reward = "general_select_here_to_recieve_your_streak_reward";
        public const string general_tomorrow_is_the_last_day_of_your_streak = "general_tomorrow_is_the_last_day_of_your_streak";
        public const string general_play_once_to_unlock = "general_play_once_to_unlock";
        public const string general_r_streak_reward = "general_r_streak_reward";
        public const string general_start_a_streak_and_unlock_more_daily_rewards = "general_start_a_streak_and_unlock_more_daily_rewards";
        public const string general_win_your_first_game_to_unlock_your_daily_loot = "general_win_your_first_game_to_unlock_your_daily_loot";
        public const string general_on_your_last_day_quit_one_round_guaranteed_r_streak_reward = "general_on_your_last_day_quit_one_round_guaranteed_r_streak_reward";
        public const string general_win_r_games_to_unlock_your_daily_r_streak_reward = "general_win_r_games_to_unlock_your_daily_r_streak_reward";
        public const string general_win_r_games_to_unlock_your_daily_reward = "general_win_r_games_to_unlock_your_daily_reward";
        public const string general_r_is_unlocked_win_1_more_game_to_unlock_your_streak_reward = "general_r_is_unlocked_win_1_more_game_to_unlock_your_streak_reward";
        public const string general_r_is_unlocked_quit_1_more_game_to_unlock_your_streak_reward = "general_r_is_unlocked_quit_1_more_game_to_unlock_your_streak_reward";
        public const string general_r_is_unlocked_but_the_loss_has_ended_your_streak_from_continuing = "general_r_is_unlocked_but_the_loss_has_ended_your_streak_from_continuing";
        public const string general_win_four_games_to_keep_your_streak_alive_and_unlock_the_streak_bonus = "general_win_four_games_to_keep_your_streak_alive_and_unlock_the_streak_bonus";
        public const string general_win_game_and_quit_any_other_game_to_keep_your_streak_alive_and_unlock_the_streak_bonus = "general_win_game_and_quit_any_other_game_to_keep_your_streak_alive_and_unlock_the_streak_bonus";
        public const string general_not_unlocked_win_three_more_games_to_keep_your_streak_alive_and_unlock_the_streak_bonus = "general_not_unlocked_win_three_more_games_to_keep_your_streak_alive_and_unlock_the_streak_bonus";
        public const string general_to_keep_your_streak_alive_make_sure_you_hit_level_r_before_you_lose_tomorrow = "general_to_keep_your_streak_alive_make_sure_you_hit_level_r_before_you_lose_tomorrow";
        public const string general_reach_level_r_to_unlock_daily_check_in_rewards = "general_reach_level_r_to_unlock_daily_check_in_rewards";
    }
}
