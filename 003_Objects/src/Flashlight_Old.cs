/// <summary>The player's old flashlight.</summary>
public class Flashlight_Old : Singleton<Flashlight_Old>
{
    /// <summary>Whether the flashlight is lit.</summary>
    public bool IsEnabled;
}
