using System.Linq;
using Handlers;
using Objects;

namespace Managers.InfoManagers
{
    /// <summary>
    /// The signed-in player's profile as the main manager reads and changes it.
    /// </summary>
    public partial class UserInfoManager
    {
        private static UserInfoManager instance;

        /// <summary>
        /// The one in the scene, or null when there is none.
        /// </summary>
        public static UserInfoManager I => instance != null ? instance : instance = FindObjectOfType<UserInfoManager>();

        /// <summary>The signed-in player's account id, as the sign-in gave it.</summary>
        public string Id => VerificationHandler.I.userId;
        public string userName;
        public string bestRegion;
        public string userVersion;
        public int bodyColor;
        public ELanguages UserLanguage;
        public bool isAdmin;
        public bool isCosmeticsInitialized;
        public CosmeticsData Cosmetics;

        public bool CheckIfUserIsAdmin() => isAdmin;

        /// <summary>
        /// Keeps the game's version as its numbers, each written without leading zeros.
        /// </summary>
        public void ParseIntToString(string version) =>
            userVersion = string.Join(".", version.Split('.').Select(part => int.Parse(part).ToString()));
    }
}
