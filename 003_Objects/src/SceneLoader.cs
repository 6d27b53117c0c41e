using Handlers;

/// <summary>Which scene the game shows.</summary>
public static partial class SceneLoader
{
    public static string lobbyScene => Scenes.Lobby;

    public static bool ActiveSceneIs(string sceneName) => SceneLoaderHandler.currentScene == sceneName;
}
