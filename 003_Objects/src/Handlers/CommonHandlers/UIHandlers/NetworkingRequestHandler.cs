using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Objects;
using UnityEngine;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>The unlockables the player claims (their ids, comma-separated, or a group's name).</summary>
    public class UserUnlockAllRequest
    {
        public string unlockableIdsString;
    }

    /// <summary>An early access offer as the content server describes it: its pictures, text and levels.</summary>
    public class EA
    {
        public string displayId;
        public int number;
        public string backgroundImage;
        public string gooseBackgroundImage;
        public string buttonImage;
        public string earlyAccessText;
        public int numberOfPremiumBattlepassLevels;
    }

    /// <summary>
    /// The answer to a request: whether it succeeded, its content, and its error when it failed.
    /// </summary>
    public class NetworkResult<T>
    {
        public bool IsSuccessStatusCode;
        public T content;
        public RequestError Error;
    }

    /// <summary>What claiming unlockables gave: the coins and gems.</summary>
    public class ClaimResults
    {
        public int resultsCoins;
        public int resultsGems;
    }

    /// <summary>
    /// The player's requests to the game's backend for unlockables and packages, and the early
    /// access offers (Resources/GameData/EarlyAccessConfigs, JSON; none without the file).
    /// </summary>
    public class NetworkingRequestHandler
    {
        public static NetworkingRequestHandler Instance { get; } = new NetworkingRequestHandler();

        private List<EA> earlyAccessConfigs;

        /// <summary>The packages the player has claimed.</summary>
        public readonly HashSet<string> claimedPackages = new HashSet<string>();

        private List<EA> EarlyAccessConfigs
        {
            get
            {
                if (earlyAccessConfigs == null)
                {
                    var asset = Resources.Load<TextAsset>("GameData/EarlyAccessConfigs");
                    earlyAccessConfigs = asset != null ? JsonConvert.DeserializeObject<List<EA>>(asset.text) ?? new List<EA>() : new List<EA>();
                }
                return earlyAccessConfigs;
            }
        }

        /// <summary>Claims the unlockables; the answer tells what they gave, or why it failed.</summary>
        public async Task<NetworkResult<ClaimResults>> UserClaimUnlockablesAsync(UserUnlockAllRequest request)
        {
            try
            {
                string answer = await VerificationHandler.I.Post("unlockables/claim", JsonConvert.SerializeObject(request));
                claimedPackages.Add(request.unlockableIdsString);
                return new NetworkResult<ClaimResults> { IsSuccessStatusCode = true, content = JsonConvert.DeserializeObject<ClaimResults>(answer) ?? new ClaimResults() };
            }
            catch (Exception e)
            {
                return new NetworkResult<ClaimResults>
                {
                    IsSuccessStatusCode = false,
                    Error = new RequestError { errorTitle = "Claim failed", readableMessage = e.Message, rawException = e }
                };
            }
        }

        /// <summary>The early access offer shown with the id (null when there is none).</summary>
        public EA GetEarlyAccessConfig(string displayId) => EarlyAccessConfigs.FirstOrDefault(c => c.displayId == displayId);

        /// <summary>Whether the package is offered ("EarlyAccess" and an offer's number) and not yet claimed.</summary>
        public bool CheckIfPackageAvailable(string packageName) =>
            !claimedPackages.Contains(packageName) && EarlyAccessConfigs.Any(c => "EarlyAccess" + c.number == packageName);
    }

    /// <summary>The interface's events: the battle pass view is to be refreshed.</summary>
    public static class UIEventHandler
    {
        public static event Action OnBattlepassRefresh;

        public static void TriggerBattlepassRefresh() => OnBattlepassRefresh?.Invoke();
    }

    /// <summary>The backend's view of the signed-in user: their current battle pass.</summary>
    public class Backend
    {
        public class BattlePassInfo
        {
            public string id = "";
        }

        public class BackendUser
        {
            public BattlePassInfo CurrentBattlePass = new BattlePassInfo();
        }

        public static Backend Instance { get; } = new Backend();

        public BackendUser CurrentUser = new BackendUser();
    }
}
