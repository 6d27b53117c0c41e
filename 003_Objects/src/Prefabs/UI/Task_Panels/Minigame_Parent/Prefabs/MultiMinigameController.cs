namespace Prefabs.UI.Task_Panels.Minigame_Parent.Prefabs
{
    /// <summary>Whether a multi-minigame (several minigames in a row) is being played.</summary>
    public static class MultiMinigameController
    {
        public static bool onMinigame;
    }
}
