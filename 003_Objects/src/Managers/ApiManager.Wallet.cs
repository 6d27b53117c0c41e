using Managers.InfoManagers;

namespace Managers
{
    public partial class ApiManager
    {
        /// <summary>The currencies' wallet keys.</summary>
        public const string PAX = "PAX", PAXPREMIUM = "PAXPREMIUM", PAXEVENT = "PAXEVENT", GEESE = "GEESE";

        /// <summary>The signed-in account: its id and name.</summary>
        public class Account
        {
            public string id;
            public string name;
        }

        public Account AccountData => new Account { id = GetUserId(), name = UserInfoManager.I != null ? UserInfoManager.I.userName : null };

        /// <summary>The signed-in player's id, which the per-player wallets are keyed with.</summary>
        public string GetUserId() => UserInfoManager.I != null ? UserInfoManager.I.Id : null;
    }
}
