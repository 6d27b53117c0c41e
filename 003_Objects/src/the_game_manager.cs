/// <summary>
/// The match's global tuning as the AI controllers read it.
/// </summary>
public static class the_game_manager
{
	/// <summary>Scales the AI entities' speed; AIController never lets it drop below 2.</summary>
	public static float difficulty_levels_coefficient = 2f;

	/// <summary>The level being played (its mapping name).</summary>
	public static string currentLevelMapping;

	/// <summary>Whether the match hands out roles.</summary>
	public static bool playWithRoles;
}
