/// <summary>
/// The values of EPlayableEntityPosition that Professional.cs name.
/// </summary>
public enum EPlayableEntityPosition
{
    Frontlines,
    Flanking,
    Rear
}
