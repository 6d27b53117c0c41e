/// <summary>
/// The values of EFollowState that Mime.cs name.
/// </summary>
public enum EFollowState
{
    FollowingToMimic,
    Mimicing
}
