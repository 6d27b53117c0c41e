// Stand-in for the game's backend server, the player's progress between matches (issue 51): the daily login bonus (a
// collect a day, the days' rewards deposited in the wallet; a second collect the same day refused with the time left).
using System;
using System.Collections.Generic;

public static partial class GameBackend
{
    /// <summary>The PAX each day of the login bonus's week deposits (the seventh day's last; then the week starts again).</summary>
    public static readonly int[] LoginBonusRewards = { 50, 75, 100, 125, 150, 200, 300 };

    /// <summary>An account's login bonus: the day (UTC) it last collected, and its day of the week to collect next.</summary>
    private sealed class LoginBonus
    {
        public DateTime Collected;
        public int Day;
    }

    private static readonly Dictionary<Account, LoginBonus> loginBonuses = new();

    /// <summary>The seconds left before the next UTC day.</summary>
    private static int SecondsToTomorrow() => (int)(DateTime.UtcNow.Date.AddDays(1) - DateTime.UtcNow).TotalSeconds;

    /// <summary>
    /// POST login-bonus/collect: today's reward deposited in the wallet (the day, its deposit, the new wallet and the
    /// day after); collected already today, refused (429) with the time left.
    /// </summary>
    private static object CollectLoginBonus(Account account, ref int status)
    {
        if (!loginBonuses.TryGetValue(account, out LoginBonus bonus)) loginBonuses[account] = bonus = new LoginBonus { Collected = DateTime.MinValue };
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
