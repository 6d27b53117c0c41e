using System.Linq;
using Photon.Pun;

namespace Handlers.GameHandlers
{
    /// <summary>The sabotage options: the cooldown between sabotages, in seconds.</summary>
    public class SabotageOptions
    {
        public float sabotageCooldownDuration = 30f;
    }

    /// <summary>The way the match is played.</summary>
    public class GameplayOptions
    {
        public enum GameplayOption
        {
            CLASSIC,
            TWISTED,
            TEST_ENV
        }

        public GameplayOption gameplayOption = GameplayOption.CLASSIC;
    }

    /// <summary>The match's kind, from its options and whether it is played on this machine.</summary>
    public partial class SettingsHandler
    {
        public bool GameplayIs(GameplayOptions.GameplayOption option) =>
            GetValue<GameplayOptions>(SettingsType.GameplayOption).gameplayOption == option;

        public bool IsTestEnvironment() => GameplayIs(GameplayOptions.GameplayOption.TEST_ENV);

        /// <summary>An offline match with bots in it.</summary>
        public bool IsLocalGameWithBots() => PhotonNetwork.OfflineMode && UnityEngine.Object.FindObjectsOfType<AIController>().Any();

        /// <summary>An offline match played the twisted way.</summary>
        public bool IsLocalTwistedGame() => PhotonNetwork.OfflineMode && GameplayIs(GameplayOptions.GameplayOption.TWISTED);
    }
}
