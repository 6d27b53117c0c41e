/// <summary>
/// The values of AchievementType that TastesLikeChickenRole.cs name.
/// </summary>
public enum AchievementType
{
    walk_around
}
