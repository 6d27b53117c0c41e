namespace Prefabs.UI.Task_Panels.Arcade
{
    /// <summary>Where an arcade cabinet's game stands: being played, or its level finished.</summary>
    public enum GameState
    {
        Playing,
        LevelComplete
    }
}
