using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;

namespace Managers.GameManagers
{
    /// <summary>
    /// The local participant as the chore panels read it: the game's modifiers (the room's settings
    /// by key) and the player's cosmetics; and the offset added to the chores' success rolls.
    /// </summary>
    public partial class GameManager
    {
        /// <summary>The local participant.</summary>
        public partial class LocalParticipant
        {
            /// <summary>The player's cosmetics: the name shown (gamertag).</summary>
            public class Cosmetics
            {
                public string gamertag => PlayableEntity.Instance != null ? PlayableEntity.Instance.Nickname : string.Empty;
            }

            public Cosmetics myCosmetics { get; } = new Cosmetics();

            /// <summary>The game's modifier of the key (a room setting); the type's default when the room has none of that type.</summary>
            public T GetModifier<T>(string key)
            {
                var room = PhotonNetwork.CurrentRoom;
                return room != null && room.CustomProperties != null && room.CustomProperties.TryGetValue(key, out object value) && value is T typed
                    ? typed
                    : default;
            }
        }

        private static readonly LocalParticipant localParticipant = new LocalParticipant();

        /// <summary>The local participant; none outside a game.</summary>
        public static LocalParticipant local => instance != null ? localParticipant : null;

        /// <summary>Added to the chores' success rolls (in tenths): positive makes items rarer.</summary>
        public float taskSuccessOffset;
    }
}
