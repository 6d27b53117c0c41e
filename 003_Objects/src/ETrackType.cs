/// <summary>
/// The values of ETrackType that InvasionOfMutantDucks_IO_Level.cs name.
/// </summary>
public enum ETrackType
{
    MENU,
    LEVEL
}
