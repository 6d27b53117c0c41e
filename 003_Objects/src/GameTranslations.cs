/// <summary>Translation terms the game shows by name.</summary>
public static class GameTranslations
{
    public const string beingSaboed = "beingSaboed";
}
