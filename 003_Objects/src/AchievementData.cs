/// <summary>
/// One achievement's progress on this device: how far the player got and whether it is done.
/// </summary>
public class AchievementData
{
	public enum AchievementState
	{
		LOCKED,
		IN_PROGRESS,
		COMPLETED
	}

	public int id;

	public int progress;

	public AchievementState state = AchievementState.LOCKED;
}
