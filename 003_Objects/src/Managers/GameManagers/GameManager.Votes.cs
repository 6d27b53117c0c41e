using System;

namespace Managers.GameManagers
{
    /// <summary>The game manager's parts the meeting's vote cards use.</summary>
    public partial class GameManager
    {
        /// <summary>The votes of the sandbox's players who are not bots.</summary>
        public int sandboxNonBotVotingCount;

        /// <summary>Whether the local player has been sent into the match.</summary>
        public bool isPlayerSent;

        /// <summary>Whether a game is being played: its rounds and meetings (not the lobby or the draft).</summary>
        public bool isGameplayState => gameState != GameState.InLobby && gameState != GameState.Drafting;

        /// <summary>The controller the local player plays with.</summary>
        public NMyController localController => PlayersManager.Instance.localController;

        /// <summary>Raised when the match moves to another state.</summary>
        public event Action<EGameState> OnNextState;

        /// <summary>Moves the match to the state.</summary>
        public void NextState(EGameState state)
        {
            NetGameManager.SetGameStateLocal(state);
            OnNextState?.Invoke(state);
        }
    }
}
