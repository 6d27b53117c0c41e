/// <summary>
/// The values of ESpriteDirection that BasementTeleportHandler.cs name.
/// </summary>
public enum ESpriteDirection
{
    Off,
    Left,
    Right
}
