using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Google Play Games' achievements, on Android only; the achievements reported this session are kept.
/// </summary>
public class PlayGamesManager
{
	private static readonly PlayGamesManager instance = new PlayGamesManager();

	public readonly HashSet<string> reportedAchievements = new HashSet<string>();

	/// <summary>The manager on Android; none on other platforms.</summary>
	public static PlayGamesManager Instance => Application.platform == RuntimePlatform.Android ? instance : null;

	public void UpdateAchievement(string achievementId)
	{
		this.reportedAchievements.Add(achievementId);
	}
}
