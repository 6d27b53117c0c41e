namespace Prefabs.UI.Task_Panels.Common;

/// <summary>The end of a tablet game: the game on the tablet now, the win, and letting a piece go at once.</summary>
public abstract partial class DraggableTaskPanel
{
    /// <summary>The game on the tablet now (CurrentGame).</summary>
    protected Games currentGame => CurrentGame;

    /// <summary>The game is won: the panel's task completes.</summary>
    protected void CheckWin() => CompleteTask();

    public partial class DraggableItem
    {
        /// <summary>The piece is let go as the pointer would let it go (its release callback runs).</summary>
        public void ReleasedAction() => TabletRelease();
    }
}
