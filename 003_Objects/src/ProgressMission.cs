using System.Collections.Generic;

/// <summary>
/// The player's missions, counted by the game's events (e.g. "Steal", "Sneak").
/// </summary>
public static class ProgressMission
{
	private static readonly Dictionary<string, int> progress = new Dictionary<string, int>();

	public static void MissionEventCalled(string mission, int amount)
	{
		progress.TryGetValue(mission, out int count);
		progress[mission] = count + amount;
	}
}
