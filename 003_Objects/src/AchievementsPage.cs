using Handlers.PrefabAttachedHandlers;
using UnityEngine;

/// <summary>
/// The achievements page: shows the achievement box's achievements with the player's progress.
/// </summary>
public class AchievementsPage : MonoBehaviour
{
	public static AchievementsPage Instance => StaticInstanceHandler<AchievementsPage>.Instance;

	/// <summary>Shows the player's current progress on every listed achievement.</summary>
	public void UpdateAchievementView()
	{
		if (AchievementBox.Instance == null || AchievementBox.Instance.achievementObjs == null)
		{
			return;
		}
		foreach (AchievementPrefabHandler achievement in AchievementBox.Instance.achievementObjs)
		{
			achievement.UpdateAchievementProgress();
		}
	}
}
