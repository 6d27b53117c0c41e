using Photon.Pun;
using ScriptableObjectDependancies;

namespace Assets.CoreScripts
{
    /// <summary>
    /// The match's data as the in-game HUD reads it: the local player (none outside a room), the
    /// match's settings (the player's job and voice powers, the account's creator link, whether
    /// the game ended) and the local player's own settings (whether it spectates).
    /// </summary>
    public partial class NetworkManager
    {
        /// <summary>The local player's casing data: its number in the room.</summary>
        public class CasingData
        {
            public int ActorNumber => PhotonNetwork.LocalPlayer != null ? PhotonNetwork.LocalPlayer.ActorNumber : -1;
        }

        /// <summary>The local player as the HUD reads it.</summary>
        public class HudPlayer
        {
            /// <summary>The usable the player holds (none by default).</summary>
            public Usable_T? HeldUsable;

            public CasingData AdditionalCasingData { get; } = new CasingData();

            public bool IsMasterClient => PhotonNetwork.IsMasterClient;

            /// <summary>Whether the player holds the usable.</summary>
            public bool Usables_IsHolding(Usable_T usable) => HeldUsable == usable;
        }

        /// <summary>
        /// The player's settings for the match: its number, voice powers and job, the role dealt to the local player
        /// (-1 and no name before a role is dealt).
        /// </summary>
        public class AdditionalSettingsData
        {
            public int ActorNumber = -1;
            public bool IsSuperSpeaker;
            public bool IsSuperListener;
            public bool IsSpectator;
            public int JobID => LocalRole is { } role ? (int)role.RoleType : -1;
            public string JobName => LocalRole is { } role ? role.RoleType.ToString() : string.Empty;

            private static Objects.PlayerRoles.GGDRole LocalRole =>
                Handlers.GameHandlers.PlayerHandlers.PlayerController.LocalPlayerController is { } local && local.PlayerRole != null ? local.PlayerRole : null;
        }

        /// <summary>The account's data: whether it is a content creator, and its link.</summary>
        public class AccountData
        {
            public bool IsContentCreator;
            public string ContentCreatorLink = string.Empty;
        }

        /// <summary>The game's state.</summary>
        public class GameStateData
        {
            public bool GameEnded;
        }

        /// <summary>The match's settings.</summary>
        public class MatchSettingsData
        {
            public AdditionalSettingsData AdditionalSettings = new AdditionalSettingsData();
            public AccountData AccountAddtionalData = new AccountData();
            public GameStateData GameData = new GameStateData();
        }

        private static readonly HudPlayer hudPlayer = new HudPlayer();

        /// <summary>The local player; none outside a room.</summary>
        public static HudPlayer MyPlayer => PhotonNetwork.InRoom ? hudPlayer : null;

        /// <summary>The match's settings.</summary>
        public static MatchSettingsData SettingsData { get; } = new MatchSettingsData();

        /// <summary>The local player's own settings for the match.</summary>
        public static AdditionalSettingsData MyAdditionalSettings { get; } = new AdditionalSettingsData();
    }
}
