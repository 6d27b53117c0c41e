// Stand-in for the game's backend server, its shop: the catalog of offers it sells for the game's currencies, and
// the Cloud Function BuyOffer, which debits the buyer's wallet, grants the offer's unlockable and answers the new
// balances, the catalog and what the player has unlocked; it refuses an offer the wallet can't pay. A call with no
// Firebase user acts for the player signed in on this machine.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameBackend
{
    /// <summary>An offer of the catalog: its id, the currency and cost it is sold for, and the unlockable it grants.</summary>
    public sealed class Offer
    {
        public string Id, Currency, Unlockable;
        public int Cost;
    }

    /// <summary>The offers the server sells for the game's currencies.</summary>
    public static readonly List<Offer> Catalog = new()
    {
        new Offer { Id = "crown-hat", Currency = "PAX", Cost = 100, Unlockable = "CrownHat" },
        new Offer { Id = "viking-helm", Currency = "PAX", Cost = 250, Unlockable = "VikingHelm" },
    };

    /// <summary>The unlockables each account bought in the shop.</summary>
    private static readonly Dictionary<Account, List<string>> unlocked = new();

    /// <summary>The account signed in last on this machine (the one the device's sign-in made or found).</summary>
    private static Account lastSignedIn;

    /// <summary>The unlockables the account bought in the shop.</summary>
    public static IReadOnlyList<string> Unlocked(Account account)
    {
        lock (gate) return unlocked.TryGetValue(account, out List<string> list) ? list.ToList() : new List<string>();
    }

    private static object BuyOffer(string callerId, object data)
    {
        lock (gate)
        {
            Account account = callerId != null ? SignIn(callerId, true, out _) : lastSignedIn;
            Offer offer = Catalog.Find(o => o.Id == (string)JObject.FromObject(data)["offerId"]);
            bool paid = account != null && offer != null && account.Wallets.TryGetValue(offer.Currency, out long balance) && balance >= offer.Cost;
            if (paid)
            {
                account.Wallets[offer.Currency] -= offer.Cost;
                if (!unlocked.TryGetValue(account, out List<string> list)) unlocked[account] = list = new List<string>();
                list.Add(offer.Unlockable);
            }
            return new
            {
                isSuccess = paid,
                statusText = paid ? "Success" : account == null ? "not signed in" : offer == null ? "no such offer" : "not enough " + offer.Currency,
                Currency = account?.Wallets.ToDictionary(pair => pair.Key, pair => (int)pair.Value),
                CurrentOffers = Catalog.Select(o => new { id = o.Id, currency1 = new { currencyType = o.Currency, value = o.Cost }, unlockableId1 = o.Unlockable }),
                UnlockedCosmetics = account != null && unlocked.TryGetValue(account, out List<string> owned) ? owned.ToArray() : new string[0],
            };
        }
    }
}
