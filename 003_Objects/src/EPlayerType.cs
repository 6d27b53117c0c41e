/// <summary>
/// What kind of player an entity is: a demon, or a plain player.
/// </summary>
public enum EPlayerType
{
    Demon,
    Player
}
