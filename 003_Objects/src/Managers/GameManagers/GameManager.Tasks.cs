namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The game's logic changed this frame (a task was done); cleared when the frame's state is sent.</summary>
        public bool LogicUpdated;

        /// <summary>The players are made to do their tasks (a minigame round).</summary>
        public bool isForcingTasks;
    }
}
