using System;
using System.Collections.Generic;
using System.Linq;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using Handlers.GameHandlers.TransitionHandlers;
using Photon.Pun;

namespace Managers.GameManagers
{
    /// <summary>
    /// The game manager's parts the transition screen reads: the players, the local player and its
    /// role, the winners, the mode (and its intro), the host's settings, a shared random value and
    /// the commands the screen sends.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>The host's settings of the game.</summary>
        [Serializable]
        public class HostGameSettingsData
        {
            /// <summary>Whether the screens' random lines are blocked (all clients then pick the same, shared one).</summary>
            public bool BlockRandomized;
        }

        public HostGameSettingsData hostGameSettingsData = new HostGameSettingsData();

        /// <summary>Whether the players of each team (by its team index, RoleType.GetTeamIndex) won the game.</summary>
        public bool[] winningPlayers = new bool[byte.MaxValue + 1];

        /// <summary>Whether the meeting buttons may be pressed.</summary>
        public bool ButtonsPossible { get; private set; } = true;

        /// <summary>Raised when the meeting buttons are allowed or not.</summary>
        public event Action<bool> OnButtonPossibleStates;

        /// <summary>Raised when the local player sends the cosmetics stored for the transition players.</summary>
        public event Action OnCosmeticsSent;

        private int jellyBeanDraws;

        /// <summary>The mode being played.</summary>
        public EGameMode gameModeType => modeOfPlay;

        public PlayableEntity GetLocalPlayer() => PlayableEntity.Instance;

        public PlayableEntity GetPlayer(string userId) => GetPlayerEntity(userId);

        /// <summary>The players of the game, in the order they joined (by actor number).</summary>
        public List<PlayableEntity> GetListPlayers() =>
            PlayableEntity.PlayableEntities.Values.Where(p => p != null).OrderBy(p => p.GetActorNumber()).ToList();

        public RoleType GetLocalPlayerRole() =>
            PlayableEntity.Instance != null && PlayableEntity.Instance.PlayerRole != null ? PlayableEntity.Instance.PlayerRole.RoleType : RoleType.None;

        /// <summary>Whether the local player has a role.</summary>
        public bool HasLocalRole() => PlayableEntity.Instance != null && PlayableEntity.Instance.PlayerRole != null;

        /// <summary>Whether the local player is on the winning side.</summary>
        public bool IsWinningPlayerLocalPlayer() => HasLocalRole() && winningPlayers[GetLocalPlayerRole().GetTeamIndex()];

        /// <summary>Whether the local player has as many allies as it may have.</summary>
        public bool IsRemainingAllyCountMax() =>
            SocialsService.instance != null && SocialsService.instance.allies.Count >= SocialsService.MAX_ALLIES;

        /// <summary>
        /// A value from min to max (both included) that every client of the room draws alike: the
        /// room's name seeds the draws, which are counted.
        /// </summary>
        public int GetJellyBeanValue(int min, int max)
        {
            if (max < min)
                return min;
            string seedText = PhotonNetwork.CurrentRoom != null ? PhotonNetwork.CurrentRoom.Name : string.Empty;
            int seed = seedText.Aggregate(17, (hash, c) => unchecked(hash * 31 + c)) + jellyBeanDraws++;
            return new Random(seed).Next(min, max + 1);
        }

        /// <summary>Allows or forbids the meeting buttons.</summary>
        public void CmdButtonPossibleStates(bool possible)
        {
            ButtonsPossible = possible;
            OnButtonPossibleStates?.Invoke(possible);
        }

        /// <summary>Sends the cosmetics stored for the transition players to everyone.</summary>
        public void CmdSetCosmetics() => OnCosmeticsSent?.Invoke();

        public static bool IsTaskFarming() => GameModeController.CurrentGameMode == EGameMode.TaskFarming;

        public static bool IsTrueLies() => GameModeController.CurrentGameMode == EGameMode.TrueLies;

        /// <summary>Whether the game's opening (its intro) is under way.</summary>
        private static bool IsIntro => Instance != null && Instance.gameState == GameState.Opening;

        public static bool IsIntroTaskFarming() => IsTaskFarming() && IsIntro;

        public static bool IsIntroTrueLies() => IsTrueLies() && IsIntro;
    }
}
