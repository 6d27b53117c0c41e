// Stand-in for the game's backend server, the player's progress between matches: the daily login bonus (a
// collect a day, the days' rewards deposited in the wallet; a second collect the same day refused with the time left),
// the season's flight pass (the Cloud Functions getFlightPasses and claimFlightPassReward: a reward the player's
// miles reached claimed once, its deposit into the wallet), gifts (the gifting panel's gold and wait, a gift given to a
// friend's account, opened once by it, the unlockable then its own), and achievements (the catalogue, the account's
// records, advanced by the reports each counts, a met one's reward redeemed once into the wallet).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameBackend
{
    /// <summary>The PAX each day of the login bonus's week deposits (the last day's last; then the week starts again), from the catalog.</summary>
    public static int[] LoginBonusRewards = new int[0];

    /// <summary>An account's login bonus: the day (UTC) it last collected, and its day of the week to collect next.</summary>
    public sealed class LoginBonus
    {
        public DateTime Collected;
        public int Day;
    }

    public sealed partial class Account
    {
        public LoginBonus LoginBonus;
    }

    /// <summary>The seconds left before the next UTC day.</summary>
    private static int SecondsToTomorrow() => (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;

    /// <summary>
    /// POST login-bonus/collect: today's reward deposited in the wallet (the day, its deposit, the new wallet and the
    /// day after); collected already today, refused (429) with the time left.
    /// </summary>
    private static object CollectLoginBonus(Account account, ref int status)
    {
        LoginBonus bonus = account.LoginBonus ??= new LoginBonus { Collected = DateTime.MinValue };
        if (bonus.Collected == DateTime.UtcNow.Date)
        {
            status = 429;
            return new { status = "timeout", timeRemaining = SecondsToTomorrow() };
        }
        int day = bonus.Day, value = LoginBonusRewards[day];
        account.Wallets["PAX"] += value;
        (bonus.Collected, bonus.Day) = (DateTime.UtcNow.Date, (day + 1) % LoginBonusRewards.Length);
        var wallet = new Dictionary<string, object>();
        foreach (var (currency, balance) in account.Wallets) wallet[currency] = new { value = balance };
        return new
        {
            remainingTime = SecondsToTomorrow(), rewardIndex = day, canReward = false,
            reward = new { deposit = new[] { new { currencyType = "PAX", value } } },
            wallet, dayAfter = bonus.Day,
        };
    }
}

public static partial class GameBackend
{
    /// <summary>A reward of the season's flight pass: the miles it needs, and the deposit or unlockable it gives.</summary>
    public sealed class FlightReward
    {
        public int RequiredMiles, Value;
        public string Currency, Unlockable;
    }

    /// <summary>The season's flight pass (free), its rewards by step (the reward's key), and how long it runs: the catalog's.</summary>
    public static string FlightPassId, FlightPassName;
    public static TimeSpan FlightPassLength;
    public static Dictionary<string, FlightReward> FlightRewards = new();

    /// <summary>An account's progress in the season's pass: its miles and the rewards it claimed.</summary>
    public sealed class FlightProgress
    {
        public int Miles;
        public readonly List<string> Claimed = new();
    }

    public sealed partial class Account
    {
        public FlightProgress FlightProgress;
    }

    private static DateTime flightPassStart = DateTime.MinValue;

    /// <summary>The account's progress in the season's pass (made at its first use).</summary>
    public static FlightProgress FlightProgressOf(Account account)
    {
        lock (gate) return account.FlightProgress ??= new FlightProgress();
    }

    /// <summary>The caller's account, by its sign-in's id (made at its first call; null without one).</summary>
    private static Account Caller(string callerId) => SignIn(callerId, true, out _);

    /// <summary>getFlightPasses: the caller's passes (the season's, running), as the game's flight pass config holds them.</summary>
    private static object GetFlightPasses(string callerId)
    {
        lock (gate)
        {
            Account account = Caller(callerId);
            if (account == null) return null;
            if (flightPassStart == DateTime.MinValue) flightPassStart = DateTime.UtcNow.AddDays(-1);
            FlightProgress progress = FlightProgressOf(account);
            var pass = new
            {
                id = FlightPassId, flightConfigId = "spring", name = FlightPassName, typeId = "free",
                startDate = new DateTimeOffset(flightPassStart).ToUnixTimeSeconds(),
                endDate = new DateTimeOffset(flightPassStart + FlightPassLength).ToUnixTimeSeconds(),
                rewards = FlightRewards.ToDictionary(pair => pair.Key, pair => (object)new
                {
                    requiredMiles = pair.Value.RequiredMiles, Step = int.Parse(pair.Key), isPremium = false, unlockableId = pair.Value.Unlockable,
                    currency = pair.Value.Currency == null ? null : new { currencyType = pair.Value.Currency, value = pair.Value.Value },
                }),
                claimedRewardKeys = progress.Claimed.ToArray(), claimedAll = progress.Claimed.Count == FlightRewards.Count,
                miles = progress.Miles, isActive = true,
            };
            return new { flights = new { onGoingFlights = new[] { pass }, archivedPremiums = new object[0] } };
        }
    }

    /// <summary>
    /// claimFlightPassReward {passId, rewardKey}: a reward the caller's miles reached and it did not claim is granted (its
    /// deposit into the wallet; the claim records its unlockable); any other is refused (canAddRewards false).
    /// </summary>
    private static object ClaimFlightPassReward(string callerId, object data)
    {
        lock (gate)
        {
            Account account = Caller(callerId);
            JObject args = JObject.FromObject(data);
            string key = (string)args["rewardKey"];
            FlightProgress progress = account == null ? null : FlightProgressOf(account);
            bool granted = progress != null && (string)args["passId"] == FlightPassId && key != null && FlightRewards.TryGetValue(key, out FlightReward reward)
                && !progress.Claimed.Contains(key) && progress.Miles >= reward.RequiredMiles;
            if (!granted) return new { grantResult = new { canAddRewards = false }, depositAdded = false, unlockableAdded = false };
            reward = FlightRewards[key];
            progress.Claimed.Add(key);
            if (reward.Currency != null) account.Wallets[reward.Currency] = account.Wallets.GetValueOrDefault(reward.Currency) + reward.Value;
            return new
            {
                grantResult = new
                {
                    canAddRewards = true,
                    depositsToAdd = reward.Currency == null ? new object[0] : new object[] { new { rewardKey = key, deposit = new { currencyType = reward.Currency, value = reward.Value } } },
                    unlockablesToAdd = reward.Unlockable == null ? new object[0] : new object[] { new { rewardKey = key, unlockableId = reward.Unlockable } },
                    claimedAll = progress.Claimed.Count == FlightRewards.Count,
                },
                depositAdded = reward.Currency != null, unlockableAdded = reward.Unlockable != null,
            };
        }
    }
}

public static partial class GameBackend
{
    /// <summary>A gift an account received: the unlockable, its box, who sent it (account id and nickname), its message, and when it was opened (0: not yet).</summary>
    public sealed class ReceivedGift
    {
        public string UnlockableId, BoxId, From, FromName, Message;
        public long OpenedAt;
    }

    public sealed partial class Account
    {
        /// <summary>The gifts the account received, by unlockable, and the gifts it sent on GiftsSentDay (UTC).</summary>
        public readonly Dictionary<string, ReceivedGift> Gifts = new();
        public int GiftsSent;
        public DateTime GiftsSentDay;
    }

    /// <summary>The gifts a player may send a day (the catalog's).</summary>
    public static int MaxGiftsPerDay;

    /// <summary>The gifts the account received, by unlockable (the friends' poll reports them).</summary>
    public static IReadOnlyDictionary<string, ReceivedGift> GiftsOf(Account account)
    {
        lock (gate) return new Dictionary<string, ReceivedGift>(account.Gifts);
    }

    /// <summary>
    /// The sender's gift to the receiver, counted in the sender's day: false (and nothing given) when the receiver has
    /// that unlockable already, or a gift of it.
    /// </summary>
    private static bool GiveGift(Account from, Account to, string unlockableId, string boxId, string nickname, string message)
    {
        Dictionary<string, ReceivedGift> received = to.Gifts;
        if (received.ContainsKey(unlockableId) || Unlocked(to).Contains(unlockableId)) return false;
        received[unlockableId] = new ReceivedGift { UnlockableId = unlockableId, BoxId = boxId, From = from.Id, FromName = nickname, Message = message };
        if (from.GiftsSentDay != DateTime.UtcNow.Date) (from.GiftsSentDay, from.GiftsSent) = (DateTime.UtcNow.Date, 0);
        from.GiftsSent++;
        return true;
    }

    /// <summary>
    /// The gifting routes: users/wallet (the gold a gift is paid in, the account's PAX, and the gifts it may send a day),
    /// users/gifts/wait-time (the time the player may gift again: the day's end once it has sent the day's gifts, else
    /// the day's start), users/{id}/give-gift (POST: the gift of the body's unlockable to the account of that id; body 0,
    /// or 1 when it has it already) and users/gifts/{id}/open-gift (POST: the caller's unopened gift of that unlockable
    /// opened, which makes the unlockable its own; 404 when it has none).
    /// </summary>
    private static object Gifts(string path, string body, Account account, ref int status)
    {
        DateTime tomorrow = DateTime.UtcNow.Date.AddDays(1);
        if (path == "users/wallet") return new { gold = account.Wallets["PAX"], maxGiftsPerDay = MaxGiftsPerDay };
        if (path == "users/gifts/wait-time")
            return account.GiftsSentDay == DateTime.UtcNow.Date && account.GiftsSent >= MaxGiftsPerDay ? tomorrow : DateTime.UtcNow.Date;
        string[] parts = path.Split('/');
        if (parts.Length == 4 && parts[1] == "gifts" && parts[3] == "open-gift")
        {
            if (!account.Gifts.TryGetValue(parts[2], out ReceivedGift gift) || gift.OpenedAt != 0)
            {
                status = 404;
                return "no such gift";
            }
            gift.OpenedAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            account.Unlocked.Add(gift.UnlockableId);
            return new { };
        }
        Account friend = parts.Length == 3 && parts[2] == "give-gift" ? accounts.Values.FirstOrDefault(a => a.Id == parts[1]) : null;
        if (friend == null)
        {
            status = 404;
            return "no such user";
        }
        JObject posted = JObject.Parse(body);
        bool given = GiveGift(account, friend, (string)posted["unlockableId"], (string)posted["giftBoxType"], (string)posted["gifterNickname"], (string)posted["giftMessage"]);
        return new { body = given ? 0 : 1 };
    }
}

public static partial class GameBackend
{
    /// <summary>
    /// An achievement of the catalogue: its id, name, what it asks, the route whose reports count towards it (each
    /// request adds its posted value, or 1), the value to reach, and the PAX it gives once redeemed.
    /// </summary>
    public sealed class AchievementInfo
    {
        public long Id;
        public string Name, Description, Counts;
        public int Threshold, Reward;
    }

    /// <summary>The catalogue (the catalog's).</summary>
    public static List<AchievementInfo> Achievements = new();

    /// <summary>The progress parts of the catalog file: the login bonus's week, the season's flight pass, the achievements, the gifts a day.</summary>
    private static void LoadProgress(JObject catalog)
    {
        LoginBonusRewards = catalog["loginBonus"].ToObject<int[]>();
        JToken pass = catalog["flightPass"];
        (FlightPassId, FlightPassName) = ((string)pass["id"], (string)pass["name"]);
        FlightPassLength = TimeSpan.FromDays((int)pass["days"]);
        FlightRewards = pass["rewards"].ToObject<Dictionary<string, FlightReward>>();
        Achievements = catalog["achievements"].ToObject<List<AchievementInfo>>();
        MaxGiftsPerDay = (int)catalog["gifting"]["maxGiftsPerDay"];
    }

    /// <summary>An account's record of an achievement: its value and whether its reward was redeemed.</summary>
    public sealed class AchievementRecord
    {
        public int Value;
        public bool Redeemed;
    }

    public sealed partial class Account
    {
        /// <summary>The account's records by achievement id (made at their first use).</summary>
        public Dictionary<long, AchievementRecord> Achievements;
    }

    /// <summary>The account's records by achievement id (one for each of the catalogue's, at 0 until the game reports what it counts).</summary>
    public static Dictionary<long, AchievementRecord> AchievementsOf(Account account)
    {
        lock (gate)
        {
            account.Achievements ??= new Dictionary<long, AchievementRecord>();
            foreach (AchievementInfo achievement in Achievements) account.Achievements.TryAdd(achievement.Id, new AchievementRecord());
            return account.Achievements;
        }
    }

    /// <summary>What the game reported on the route (a sign-in, the geese lost...) advances the account's achievements that count it, by the amount, up to their threshold.</summary>
    private static void Advance(Account account, string route, int amount)
    {
        var records = AchievementsOf(account);
        foreach (AchievementInfo achievement in Achievements)
            if (achievement.Counts == route) records[achievement.Id].Value = Math.Min(achievement.Threshold, records[achievement.Id].Value + amount);
    }

    /// <summary>
    /// achievements (the catalogue, in one group), achievements/user (the caller's records) and achievements/redeem (POST
    /// {id}: a met achievement's reward, once, into the wallet; else refused, 409).
    /// </summary>
    private static object AchievementsRoute(string path, string body, Account account, ref int status)
    {
        var records = AchievementsOf(account);
        switch (path)
        {
            case "achievements":
                return new { isSuccess = true, body = new { Achievements = new Dictionary<string, object> { ["general"] = Achievements.ToDictionary(a => a.Id.ToString(), a => (object)new
                {
                    id = a.Id, name = a.Name, description = a.Description, threshold = a.Threshold,
                    rewards = new { deposits = new[] { new { currencyType = "PAX", value = a.Reward } } },
                }) } } };
            case "achievements/user":
                return new { isSuccess = true, body = new { achievements = new Dictionary<string, object> { ["general"] = records.ToDictionary(r => r.Key.ToString(), r => (object)new
                {
                    id = r.Key, value = r.Value.Value, timestamp = 0, redeemed = r.Value.Redeemed,
                }) } } };
            default:
                long id = (long)JObject.Parse(body)["id"];
                AchievementInfo achievement = Achievements.Find(a => a.Id == id);
                if (achievement == null || !records.TryGetValue(id, out AchievementRecord record) || record.Redeemed || record.Value < achievement.Threshold)
                {
                    status = 409;
                    return "not redeemable";
                }
                record.Redeemed = true;
                account.Wallets["PAX"] += achievement.Reward;
                var wallet = new Dictionary<string, object>();
                foreach (var (currency, balance) in account.Wallets) wallet[currency] = new { value = balance };
                return new { isSuccess = true, deposits = new[] { new { currencyType = "PAX", value = achievement.Reward } }, wallet };
        }
    }
}
