using System;
using UnityEngine;

namespace Handlers.GameHandlers
{
    /// <summary>The round being played: the rules it runs under, and whether its scene has no room.</summary>
    public partial class RoundHandler : MonoBehaviour
    {
        public static RoundHandler instance;

        public GameRules currentGameRules;

        public bool isInNoRoomScene;

        private void Awake() => instance = this;
    }

    /// <summary>The rules of a round; a task counts for the achievements both lists share.</summary>
    [Serializable]
    public class GameRules
    {
        public int[] validAchievements;
    }
}
