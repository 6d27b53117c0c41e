/// <summary>
/// The values of EPlayerState that TaskCompletionManager.cs name.
/// </summary>
public enum EPlayerState
{
    ENDED
}
