/// <summary>
/// A player's state in the match: done with it (ENDED), or playing.
/// </summary>
public enum EPlayerState
{
    ENDED,
    PLAYING
}
