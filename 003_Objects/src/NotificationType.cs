/// <summary>
/// The notices the logging manager raises for the player to see.
/// </summary>
public enum NotificationType
{
	AchievementInitFailure
}
