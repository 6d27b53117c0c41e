/*
 * Maps string keys to UserWallet entries for a user's wallet.
 */
using System;
using System.Collections.Generic;

namespace Objects
{
    [Serializable]
    public class UserWalletResponse
    {
        public Dictionary<string, UserWallet> Wallet;
    }
}
