/// <summary>
/// The daily reward: it can be opened once a day has passed since the last one was taken.
/// </summary>
public static class DailyReward
{
	public const long INTERVAL = 86400;

	public static bool CanOpenDailyReward()
	{
		long next = TutorialsHelper.Instance.OffsetToNoCountCut(PlayerCache.Instance.GetData(PlayerCache.REWARD_UTC), INTERVAL);
		return TutorialsHelper.Instance.GetDate(true) >= next;
	}
}
