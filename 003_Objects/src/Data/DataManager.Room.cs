using System.Threading.Tasks;
using Objects;

namespace Data
{
    /// <summary>The player's account as the room reads it, and the settings the player saved.</summary>
    public partial class DataManager
    {
        /// <summary>The player's account options.</summary>
        public class UserAccount
        {
            /// <summary>1 when the player may host the extra game modes.</summary>
            public int EnableExtraGamemodes;
        }

        public UserAccount user = new UserAccount();

        /// <summary>The room settings the player saved.</summary>
        public Task<GameSettings> GetSettings() => Task.FromResult(PlayerDataManager.PlayerData.Settings);
    }
}
