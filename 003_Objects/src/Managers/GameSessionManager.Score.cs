using System.Collections.Generic;

namespace Managers
{
    /// <summary>The session's sub-scores, by score part and player index.</summary>
    public partial class GameSessionManager
    {
        private readonly Dictionary<(ScoreMode, int), int> subScores = new Dictionary<(ScoreMode, int), int>();

        public int GetSubScore(ScoreMode mode, int playerIndex) =>
            subScores.TryGetValue((mode, playerIndex), out int score) ? score : 0;

        /// <summary>Adds the amount (negative to take points off) to the sub-score.</summary>
        public void SubScore(ScoreMode mode, int amount, int playerIndex) =>
            subScores[(mode, playerIndex)] = GetSubScore(mode, playerIndex) + amount;
    }
}
