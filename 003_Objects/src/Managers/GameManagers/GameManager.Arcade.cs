using ArcadeGameState = Prefabs.UI.Task_Panels.Arcade.GameState;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>An arcade cabinet's round is running (the arcade panels set it when a round starts).</summary>
        public bool IsPlaying { get; set; }

        /// <summary>Where the arcade cabinet's game stands; LevelComplete once its level is finished.</summary>
        public ArcadeGameState CurrentGameState { get; set; } = ArcadeGameState.Playing;

        /// <summary>The arcade task is done: the round stops and the frame's logic counts as updated.</summary>
        public void CompleteTask()
        {
            IsPlaying = false;
            LogicUpdated = true;
        }
    }
}
