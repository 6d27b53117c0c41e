public partial class AchievementTrigger
{
	/// <summary>Gives the player the trigger's achievement.</summary>
	private void AchievementCall()
	{
		AchievementManager.m_instance.UnlockAchievement(this.achievementID);
	}
}
