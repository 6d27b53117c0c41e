/// <summary>
/// The values of EStatID that TastesLikeChickenEvents.cs name.
/// </summary>
public enum EStatID
{
    IsBeingCarried,
    IsCarrying,
    RecentRespawn
}
