using UnityEngine;

namespace Tests.Progress
{
    /// <summary>This machine's account on the backend, as the start signs it in.</summary>
    static class ProgressStart
    {
        /// <summary>This machine's account (made now if no start made it yet), with the balance of PAX given.</summary>
        public static GameBackend.Account Account(long pax)
        {
            GameBackend.Account account = GameBackend.SignIn(SystemInfo.deviceUniqueIdentifier, true, out _);
            account.Wallets["PAX"] = pax;
            return account;
        }
    }
}
