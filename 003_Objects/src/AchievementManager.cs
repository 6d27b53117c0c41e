using System.Collections.Generic;

/// <summary>
/// The achievements the player earns in the levels (islets, tasks), by id: their progress and state.
/// </summary>
public class AchievementManager
{
	public static AchievementManager m_instance { get; } = new AchievementManager();

	private readonly Dictionary<int, AchievementData> achievements = new Dictionary<int, AchievementData>();

	private AchievementData Get(int _id)
	{
		if (!this.achievements.TryGetValue(_id, out AchievementData data))
		{
			data = new AchievementData { id = _id };
			this.achievements[_id] = data;
		}
		return data;
	}

	public AchievementData.AchievementState GetAchievementState(int _id)
	{
		return this.achievements.TryGetValue(_id, out AchievementData data) ? data.state : AchievementData.AchievementState.LOCKED;
	}

	/// <summary>Completes the achievement.</summary>
	public void UnlockAchievement(int _id)
	{
		this.Get(_id).state = AchievementData.AchievementState.COMPLETED;
	}

	/// <summary>Completes the achievement unless it is completed already.</summary>
	public static void UnlockNewAchievementStatic(int _id)
	{
		if (m_instance.GetAchievementState(_id) != AchievementData.AchievementState.COMPLETED)
		{
			m_instance.UnlockAchievement(_id);
		}
	}

	/// <summary>Takes the achievement back to locked, with no progress.</summary>
	public void ResetAchievements(int _id)
	{
		AchievementData data = this.Get(_id);
		data.progress = 0;
		data.state = AchievementData.AchievementState.LOCKED;
	}

	/// <summary>Adds to the achievement's progress; a completed one stays completed.</summary>
	public static void IncrementAchievement(int _id, int _amount)
	{
		AchievementData data = m_instance.Get(_id);
		data.progress += _amount;
		if (data.state == AchievementData.AchievementState.LOCKED)
		{
			data.state = AchievementData.AchievementState.IN_PROGRESS;
		}
	}
}
