/*
 * Keeps the client's copy of the player's currency wallets and formats prices for display. Wallets
 * are loaded in bulk from WalletService by the async GetBalance, merged by the UpdateBalance
 * overloads, and adjusted by AddBalance; every read goes through GetWallet, which accepts a key
 * either bare or with a "_" plus user-id suffix. latestBalance and hasBalance are the shared
 * state: hasBalance turns on at the first successful fetch, and after that later fetches leave the
 * dictionary alone unless told otherwise. The static GetCostWithStyle and GetConvertedCost turn
 * cost records into rich-text strings and short "K"/"M" amounts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BestHTTP;
using Handlers;
using Handlers.GameHandlers;
using Objects;
using Photon.Pun;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

namespace Managers.InfoManagers
{
    public class BalanceManager : MonoBehaviour
    {
        /// <summary>
        /// latestBalance is keyed by currency name. Entries loaded by GetBalance keep the server's
        /// keys exactly as sent, but UpdateBalance(Dictionary) strips a "_userId" suffix first, so
        /// the same currency can sit under either form, and GetWallet and GetCurrencyInfo try both.
        /// </summary>
        [Separator("Balances", true)]
        public Dictionary<string, UserWallet> latestBalance = new();
        /// <summary>
        /// Starts false and becomes true only in GetBalance, after a fetch returns a non-null body;
        /// from then on GetBalance stops overwriting latestBalance unless ignoreHasBalance is
        /// passed.
        /// </summary>
        public bool hasBalance;
        /// <summary>
        /// Set in the inspector and searched linearly by GetCurrencyInfo; the first matching id
        /// wins.
        /// </summary>
        [Separator("Currencies", true)]
        [SerializeField]
        private CurrencyInfo[] currencyInfos = null;

        /// <summary>
        /// Returns the live dictionary, not a copy. GetBalance assigns a fresh dictionary, so a
        /// reference taken before that call keeps pointing at the old data.
        /// </summary>
        public Dictionary<string, UserWallet> GetWallet()
        {
            return latestBalance;
        }

        /// <summary>
        /// Tries the exact key first, then key + "_" + the current user id; a wallet with only the
        /// suffixed key is found either way.
        /// </summary>
        public UserWallet GetWallet(string key)
        {
            if (latestBalance.ContainsKey(key))
            {
                return latestBalance[key];
            }

            if (latestBalance.ContainsKey(key + "_" + ApiManager.Singleton.GetUserId()))
            {
                return latestBalance[key + "_" + ApiManager.Singleton.GetUserId()];
            }

            // The zero wallet is built fresh and never added to latestBalance, so writing to it
            // does not change any stored balance.
            return new UserWallet() { currencyName = key, value = 0 };
        }

        /// <summary>
        /// Folds the ApiManager.PAX and PAXPREMIUM constants into the "PAX" entry and PAXEVENT into
        /// "PAXEVENT" before searching. The search matches an id equal to the key or to the key
        /// with the user-id suffix, and it logs an error and returns null when nothing matches.
        /// </summary>
        public CurrencyInfo GetCurrencyInfo(string key)
        {
            if (key is (ApiManager.PAX) or (ApiManager.PAXPREMIUM))
            {
                key = "PAX";
            }

            if (key is ApiManager.PAXEVENT)
            {
                key = "PAXEVENT";
            }

            foreach (var i in currencyInfos)
            {
                if (i.id == key)
                {
                    return i;
                }

                if (i.id == key + "_" + ApiManager.Singleton.GetUserId())
                {
                    return i;
                }
            }

            Debug.LogError("[BalanceManager] Currency " + key + " not found!");

            return null;
        }

        /// <summary>
        /// PAXPREMIUM is read from the PAX wallet. A stored value of -1 counts as "not found": it
        /// is logged and reported as 0. A wallet that is missing altogether comes back from
        /// GetWallet with value 0, not -1, so it returns 0 without a log.
        /// </summary>
        public long GetBalance(string key, WalletType walletType)
        {
            if (key == ApiManager.PAXPREMIUM)
            {
                key = ApiManager.PAX;
            }

            long val = GetWallet(key).value;

            switch (val)
            {
                case -1 when key == ApiManager.PAXPREMIUM && walletType == WalletType.CENTRALIZED_GGD_PAX_PREMIUM:
                    return GetBalance(key, WalletType.PAXPREMIUM_WALLET);
                case -1:
                    Debug.LogError("Balance not found for " + key + "!");
                    return 0;
                default:
                    return val;
            }
        }

        /// <summary>
        /// Overwrites the balance with an absolute value, or creates the wallet if the key is new;
        /// hasBalance is not touched.
        /// </summary>
        public void UpdateBalance(string key, long value)
        {
            if (!latestBalance.ContainsKey(key))
            {
                latestBalance.Add(key, new UserWallet { currencyName = key, value = value });
            }
            else
            {
                latestBalance[key].value = value;
            }
        }

        /// <summary>
        /// Merges a server balance map into latestBalance, one entry at a time, and only overwrites
        /// values, so currencies missing from the map keep their old values.
        /// </summary>
        public void UpdateBalance(Dictionary<string, UserWallet> Balances)
        {
            foreach (var i in Balances)
            {
                string key;

                // Suffixed keys are split on "_". With user id "abc", "COIN_abc" is stored as
                // "COIN" while "COIN_xyz" is skipped, unless the key contains "PAXPREMIUM", which
                // is kept for any id.
                if (i.Key.Contains("_"))
                {
                    string id = i.Key.Split("_")[1];

                    if (id != ApiManager.Singleton.GetUserId() && !i.Key.Contains("PAXPREMIUM"))
                    {
                        continue;
                    }

                    key = i.Key.Split("_")[0];
                }
                else
                {
                    key = i.Key;
                }

                if (!latestBalance.ContainsKey(key))
                {
                    latestBalance.Add(key, new UserWallet { currencyName = key, value = i.Value.value });
                }
                else
                {
                    latestBalance[key].value = i.Value.value;
                }

                // Only the ApiManager.GEESE entry is also written to the local save.
                if (key != ApiManager.GEESE)
                {
                    continue;
                }

                // Keeps the larger of the saved and incoming counts, so the saved geeseCount never
                // goes down here. For example, saved 40 and incoming 25 keeps 40. The long is cast
                // to int before the comparison.
                var current = Mathf.Max(Saver.GetInt("geeseCount"), (int)i.Value.value);

                Saver.SaveInt("geeseCount", current);
                Debug.Log(current);
            }
        }

        /// <summary>
        /// Applies a delta: a negative value subtracts. An unknown key is created with the delta as
        /// its starting value.
        /// </summary>
        public void AddBalance(string key, long value)
        {
            if (!latestBalance.ContainsKey(key))
            {
                latestBalance.Add(key, new UserWallet { currencyName = key, value = value });
            }
            else
            {
                latestBalance[key].value += value;
            }
        }

        /// <summary>
        /// Builds a rich-text price string from &lt;s&gt;, &lt;size&gt;, &lt;sprite&gt; and
        /// &lt;align&gt; tags. spriteSize is a percentage, and the sale layouts use spriteSize + 20
        /// for their spacers. beforeCostString is only added in front in the strikethrough layouts.
        /// </summary>
        public static string GetCostWithStyle(UnlockableCost unlockableCost,
                                              bool onSale,
                                              int spriteSize = 100,
                                              bool currencyOnLeft = true,
                                              bool convertToReadableCost = true,
                                              string beforeCostString = "")
        {
            // Maps topSeasonRating to a display value. 0 gives 0, 100 gives 25, 1–25 gives 14,
            // 26–50 gives 13, and 51–75 gives 9; anything else, including 76–99 and negatives,
            // gives 5. For example, a rating of 30 gives 13.
            var topRating = unlockableCost.topSeasonRating is 0 ? 0 :
                            unlockableCost.topSeasonRating is 100 ? 25 :
                            unlockableCost.topSeasonRating is >= 1 and <= 25 ? 14 :
                            unlockableCost.topSeasonRating is > 25 and <= 50 ? 13 :
                            unlockableCost.topSeasonRating is > 50 and <= 75 ? 9 : 5;

            // When on sale, the tier above is ignored and onSaleTopSeasonRating is used as it is,
            // so a sale value of 0 falls through to the normal cost layout below.
            topRating = onSale ? unlockableCost.onSaleTopSeasonRating : topRating;

            // Any non-zero rating returns early: the raw topSeasonRating is struck through,
            // followed by sprite 26 and the rating value. cost, saleCost and currencyType are
            // never looked at in that case.
            if (topRating != 0)
            {
                return $"{beforeCostString}<s><size={spriteSize + 20}%> </size><size={100}%>{(convertToReadableCost ? GetConvertedCost(unlockableCost.topSeasonRating) : unlockableCost.topSeasonRating)}</size></s>{(onSale ? $"<size={105}%> </size>" : "")} <sprite index={26}> {topRating}";
            }

            // Picks saleCost when on sale, otherwise cost, and formats it with GetConvertedCost
            // unless convertToReadableCost is false.
            string cost = convertToReadableCost ? GetConvertedCost(onSale ? unlockableCost.saleCost : unlockableCost.cost) : (onSale ? unlockableCost.saleCost : unlockableCost.cost) + "";

            // PAXPREMIUM prices close a size tag and append the PAXPREMIUM sprite. It is aligned
            // right at 90% size when currencyOnLeft is true, and aligned left at 0% size
            // otherwise. The spriteSize wrap below is not applied to this branch.
            if (unlockableCost.currencyType == ApiManager.PAXPREMIUM)
            {
                cost = $"{cost}</size>{(currencyOnLeft ? "<size=90%>" : "<size=0%>")}" +
                       $"<align=\"{(currencyOnLeft ? "right" : "left")}\"><sprite" +
                       $" name=\"PAXPREMIUM\"></align></size>";

                return onSale
                    ? $"{beforeCostString}<s><size={spriteSize + 20}%> </size><size={100}%>{(convertToReadableCost ? GetConvertedCost(unlockableCost.cost) : unlockableCost.cost + "")}</size></s>{(onSale ? $"</size><size={105}%> </size>" : "")}" + cost +
                      (onSale ? $"</size><size={spriteSize + 20}%> </size>" : "")
                    : cost;
            }

            // Only sizes above 100% are wrapped, so the default of 100 leaves the cost untagged.
            if (spriteSize > 100)
            {
                cost = $"<size={spriteSize}%>{cost}</size>";
            }

            // On sale, the regular cost is shown struck through, followed by the sale cost; off
            // sale, only the cost string is returned.
            return onSale
                ? $"{beforeCostString}<s><size={spriteSize + 20}%> </size><size={100}%>{(convertToReadableCost ? GetConvertedCost(unlockableCost.cost) : unlockableCost.cost + "")}</size></s>{(onSale ? $"<size={105}%> </size>" : "")}" + cost +
                  (onSale ? $"</size><size={spriteSize + 20}%> </size>" : "")
                : cost;
        }

        /// <summary>
        /// Shortens a cost for display. Values of 1000 and above are divided by 1000 and get "K",
        /// and values of a million and above are divided by a million and get "M", with at most one
        /// decimal. For example, 1500 becomes "1.5K", 2,000,000 becomes "2M", and 999 stays "999".
        /// </summary>
        public static string GetConvertedCost(long cost)
        {
            if (PropertyManager.PaxEconomy == "FIXED")
            {
                // Under the "FIXED" economy, the amount is scaled to a fifth and truncated before
                // formatting. For example, 1500 becomes 300, which shows as "300", and 4 becomes
                // 0.
                cost = (long)(cost * 0.2);
            }

            string message;
            float newCost;

            if (cost is 0)
            {
                message = $"{cost}";
                return message;
            }
            else
            {
                if (cost is >= 1000000L)
                {
                    newCost = (float)cost / 1000000;
                    message = $"{newCost.ToString("0.#")}M";
                }
                else if (cost is >= 1000L and < 1000000L)
                {
                    newCost = (float)cost / 1000;
                    message = $"{newCost.ToString("0.#")}K";
                }
                else
                {
                    message = $"{cost}";
                }

                return message;
            }
        }

        /// <summary>
        /// Fetches all wallets from WalletService. A failed request is logged and wrapped as
        /// FAILURE_BAD_REQUEST with the error text, and latestBalance stays unchanged. A successful
        /// request always returns the parsed response, whether or not it was stored.
        /// </summary>
        public async Task<RequestResponse<Dictionary<string, UserWallet>>> GetBalance(bool ignoreHasBalance = false)
        {
            var response = await WalletService.GetUserWallets();

            if (response.Success is false)
            {
                var errMsg = $"Failed to get balance. Error: {response.ErrorMessage}";

                Debug.LogError(errMsg);

                return new RequestResponse<Dictionary<string, UserWallet>>(EApiResponse.FAILURE_BAD_REQUEST, errMsg);
            }

            var body = response.Data.ToBody<Dictionary<string, UserWallet>>();
            var result = new RequestResponse<Dictionary<string, UserWallet>>((int)response.Status, body);

            Debug.Log("balance was received");

            var balance = result.Data;

            if (balance == null || (hasBalance && !ignoreHasBalance))
            {
                // if the app received the balance before but an error occurs during the connection, the app will continue using the already existing balance
                return result;
            }

            // Reached on the first successful fetch, or whenever ignoreHasBalance is true.
            hasBalance = true;

            // Replaces the dictionary instead of merging into it, so currencies missing from this
            // response disappear and keys are stored exactly as the server sent them.
            latestBalance = new();

            foreach (var (key, value) in balance)
            {
                latestBalance.Add(key, value);
            }

            return result;
        }

        /// <summary>
        /// Wraps LoginBonusService.CollectLoginBonus in the same way GetBalance does: on failure it
        /// logs and returns FAILURE_BAD_REQUEST with the message; on success it returns the parsed
        /// body with the response status. It does not update any balance here.
        /// </summary>
        public async Task<RequestResponse<LoginBonusResponseBody>> CollectLoginBonus()
        {
            var loginBonusResponse = await LoginBonusService.CollectLoginBonus();

            if (loginBonusResponse.Success is false)
            {
                var errMsg = $"Failed to collect login bonus. Error: {loginBonusResponse.ErrorMessage}";

                Debug.LogError(errMsg);

                return new RequestResponse<LoginBonusResponseBody>(EApiResponse.FAILURE_BAD_REQUEST, errMsg);
            }

            var body = loginBonusResponse.Data.ToBody<LoginBonusResponseBody>();

            var result = new RequestResponse<LoginBonusResponseBody>((int)loginBonusResponse.Status, body);

            return result;
        }

        public void RestartWalletListener()
        {
            // The listener runs as a coroutine on this component, so Unity stops it if this object
            // is disabled or destroyed; calling the method again starts another instance.
            StartCoroutine(WalletService.WalletTransactionListener());
        }
    }
}
