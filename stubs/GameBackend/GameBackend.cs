// Stand-in for the game's backend server: the HTTP API that the start-up asks (sign-in, bans, version,
// broadcast, country, patching, unlockables, wallet), served on this machine, and the accounts that the PlayFab and
// Firebase Functions stand-ins sign in to and call. A fresh account has no ban or gag and zero balances; the
// accounts and the rest of the server's state are kept in a file (GameBackend.State.cs). Settings: GAME_BACKEND_PORT (a free port when unset), GAME_BACKEND_VERSION
// (the version the server serves; the client's own when unset).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static partial class GameBackend
{
    /// <summary>One player's account on the server.</summary>
    public sealed partial class Account
    {
        public string Id;
        /// <summary>No moderation runs on this machine, so nobody is banned, gagged or flagged for patching.</summary>
        public bool ChatBanned, SoftGagged, PatchPending;
        /// <summary>The balance of each currency the game keeps a wallet of.</summary>
        public readonly Dictionary<string, long> Wallets = new() { ["PAX"] = 0, ["PAXPREMIUM"] = 0, ["PAXEVENT"] = 0, ["GEESE"] = 0 };
        /// <summary>The stingers the player owns (a new one has the empty stinger, "0"), and the one equipped (its index there).</summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<string> Stingers = new() { "0" };
        public int EquippedStinger;
        /// <summary>The geese lost on LostDay.</summary>
        public int DailyLost;
        public DateTime LostDay;
    }

    private static readonly object gate = new();
    private static readonly Dictionary<string, Account> accounts = new();
    private static readonly Dictionary<string, Account> sessions = new();
    /// <summary>The terms text each caller (by Firebase user id; "" when signed out) last accepted.</summary>
    private static readonly Dictionary<string, string> acceptedTerms = new();
    private static string url, currentVersion;

    /// <summary>
    /// Starts the server on 127.0.0.1 (once) and returns its root URL, ending with a slash. The version it
    /// serves is GAME_BACKEND_VERSION, or clientVersion, so that this client needs no update.
    /// </summary>
    public static string Start(string clientVersion)
    {
        lock (gate)
        {
            currentVersion = Environment.GetEnvironmentVariable("GAME_BACKEND_VERSION") is { Length: > 0 } version ? version : clientVersion;
            return url ??= LocalServer.Start("GAME_BACKEND_PORT", "GameBackend", (HttpListenerRequest request, string body, ref int status) =>
            {
                lock (gate)
                {
                    object answer = Answer(request, body, ref status);
                    SaveState();
                    return answer;
                }
            });
        }
    }

    /// <summary>
    /// Signs in the player of this id: finds its account, or makes it when create is set (null when there
    /// is none). The same id always gets the same account id (FNV-1a of its characters).
    /// </summary>
    public static Account SignIn(string playerId, bool create, out bool created)
    {
        created = false;
        if (string.IsNullOrEmpty(playerId)) return null;
        lock (gate)
        {
            if (accounts.TryGetValue(playerId, out Account account) || !create) return account;
            uint hash = 2166136261;
            foreach (char c in playerId) hash = (hash ^ c) * 16777619;
            created = true;
            accounts[playerId] = account = new Account { Id = hash.ToString("X8") };
            SaveState();
            return account;
        }
    }

    /// <summary>
    /// Runs one of the Cloud Functions the game calls, for the caller's account (null when not signed in);
    /// false when there is no such function.
    /// </summary>
    public static bool TryCall(string function, string callerId, object data, out object result)
    {
        try { return Call(function, callerId, data, out result); }
        finally { lock (gate) SaveState(); }
    }

    private static bool Call(string function, string callerId, object data, out object result)
    {
        result = null;
        switch (function)
        {
            case "acceptTerms":
                lock (gate) acceptedTerms[callerId ?? ""] = (string)JObject.FromObject(data)["text"];
                return true;
            case "BuyOffer":
                result = BuyOffer(callerId, data);
                return true;
            case "GetOffers":
                result = GetOffers(callerId);
                return true;
            case "getFlightPasses":
                result = GetFlightPasses(callerId);
                return true;
            case "claimFlightPassReward":
                result = ClaimFlightPassReward(callerId, data);
                return true;
            case "DeleteAccount":
                // The caller's own account only: its records here go, with its sessions (the Auth stand-in drops its sign-in).
                if (callerId != null) lock (gate)
                {
                    acceptedTerms.Remove(callerId);
                    if (accounts.Remove(callerId, out Account deleted))
                        foreach (var (token, owner) in new Dictionary<string, Account>(sessions)) if (owner == deleted) sessions.Remove(token);
                }
                result = new { result = callerId != null ? "Success" : "Failure" };
                return true;
            default:
                return false;
        }
    }

    /// <summary>The answer to one request: text, or an object sent as JSON; status is set on failure.</summary>
    private static object Answer(HttpListenerRequest request, string body, ref int status)
    {
        string path = request.Url.AbsolutePath.Trim('/');
        switch (path)
        {
            case "signin":
                Account player = SignIn(request.QueryString["id"], true, out _);
                if (player == null) { status = 400; return "no player id"; }
                string token = Guid.NewGuid().ToString("N");
                sessions[token] = player;
                Advance(player, path, 1);
                return new { id = player.Id, token };
            case "version":
                return new { body = new { Version = new { Version = currentVersion } } };
            case "broadcast":
                return new { };
            case "news":
                return News(request, body);
            case "country":
                // Every caller is on this machine (the server listens on 127.0.0.1 only): its region.
                return CultureInfo.CurrentCulture.Name.Length == 0 ? "" : RegionInfo.CurrentRegion.TwoLetterISORegionName;
        }

        string header = request.Headers["Authorization"];
        if (header == null || !header.StartsWith("Bearer ") || !sessions.TryGetValue(header.Substring(7), out Account account))
        {
            status = 401;
            return "not signed in";
        }
        switch (path)
        {
            case "chat-banned":
                return account.ChatBanned ? "true" : "false";
            case "soft-gag":
                return account.SoftGagged ? "true" : "false";
            case "patching":
                return account.PatchPending ? "true" : "false";
            case "wallet":
                var wallets = new Dictionary<string, object>();
                foreach (var (currency, value) in account.Wallets) wallets[currency] = new { value };
                return wallets;
            case "unlockables":
                return new
                {
                    unlockables = new { Stingers = account.Stingers.ConvertAll(id => new { metadataId = id, unlocked = true }), Hats = Owned(account, "Hats"), Clothes = Owned(account, "Clothes") },
                    data = new { Stinger = new { index = account.EquippedStinger } }
                };
            case "users":
                return Users(request, body, ref status);
            case "login-bonus/collect":
                return CollectLoginBonus(account, ref status);
            case "achievements":
            case "achievements/user":
            case "achievements/redeem":
                return AchievementsRoute(path, body, account, ref status);
            case "users/wallet":
            case "users/gifts/wait-time":
            case string gift when gift.StartsWith("users/") && gift.EndsWith("-gift"):
                return Gifts(path, body, account, ref status);
            case "wallet/geese-lost":
                if (account.LostDay != DateTime.UtcNow.Date) (account.LostDay, account.DailyLost) = (DateTime.UtcNow.Date, 0);
                if (request.HttpMethod == "POST")
                {
                    int lost = (int)JObject.Parse(body)["value"];
                    account.DailyLost += lost;
                    Advance(account, path, lost);
                }
                return new { dailyLost = account.DailyLost };
            case "report/player":
            case "report/chat":
            case "report/nickname":
            case "report/bug":
                return FileReport(path, account, body);
            case var db when db.StartsWith("db/"):
                return Database(request, path, body);
            default:
                status = 404;
                return "no such path";
        }
    }
}
