using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Objects;
using UnityEngine;

namespace Managers
{
    /// <summary>
    /// The backend's wallet service: the player's wallets by currency, and the listener that keeps
    /// the balance manager's wallets up to date with the transactions made meanwhile.
    /// </summary>
    public static class WalletService
    {
        /// <summary>How often the listener asks for the wallets.</summary>
        public static float listenSeconds = 30f;

        public static async Task<ServiceResponse> GetUserWallets() =>
            ServiceResponse.Of(await GarraDorRestClient.Send<JToken>("wallet"));

        public static IEnumerator WalletTransactionListener()
        {
            while (true)
            {
                yield return new WaitForSeconds(listenSeconds);
                Task<ServiceResponse> wallets = GetUserWallets();
                yield return new WaitUntil(() => wallets.IsCompleted);
                if (wallets.Result.Success)
                    MainManager.I.balanceManager.UpdateBalance(wallets.Result.Data.ToBody<Dictionary<string, UserWallet>>());
            }
        }
    }
}
