/// <summary>
/// The ids of the casual modes.
/// </summary>
public static class GameModesFields
{
    public const string casual_escort = "casual_escort";
}
