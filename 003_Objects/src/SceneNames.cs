/// <summary>
/// The names of the game's scenes.
/// </summary>
public static class SceneNames
{
    public const string Title = "Title";
    public const string Kidnapper_Spotlight_Scene = "Kidnapper_Spotlight_Scene";
}
