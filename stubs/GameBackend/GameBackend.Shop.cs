// Stand-in for the game's backend server, its shop: the catalog it is given (a data file: the offers in the client's
// offer form and the unlockables by kind), the Cloud Functions GetOffers (the offers, the caller's balances and what
// it has unlocked; each offer with what the caller bought of it, purchased of maxPurchase, an unlockable owned once) and
// BuyOffer (debits the buyer's wallet, grants the offer's unlockable and answers the same; an offer the wallet can't
// pay, one whose unlockable the account owns already, or one sold for real money, is refused), and the unlockables each
// account owns by kind (bought, or opened as a gift). Each call is the caller's own (its account, by its sign-in's id).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;

public static partial class GameBackend
{
    /// <summary>The offers the server sells, as the client reads them (id, currency1 {currencyType, value}, unlockableId1, priceInfo...).</summary>
    private static List<JObject> offers = new();

    /// <summary>The unlockables the server knows, by kind ("Hats", "Clothes").</summary>
    private static Dictionary<string, List<string>> kinds = new();

    public sealed partial class Account
    {
        /// <summary>The unlockables the account owns: bought in the shop, or opened as a gift.</summary>
        public readonly List<string> Unlocked = new();
    }

    /// <summary>Reads the catalog file: {"offers": [...], "unlockables": {"kind": [ids]}, and the progress parts (LoadProgress)}.</summary>
    public static void LoadCatalog(string path)
    {
        JObject catalog = JObject.Parse(File.ReadAllText(path));
        lock (gate)
        {
            offers = catalog["offers"].Children<JObject>().ToList();
            kinds = catalog["unlockables"].ToObject<Dictionary<string, List<string>>>();
            LoadProgress(catalog);
        }
    }

    /// <summary>The unlockables the account owns.</summary>
    public static IReadOnlyList<string> Unlocked(Account account)
    {
        lock (gate) return account.Unlocked.ToList();
    }

    /// <summary>The account's unlockables of the kind, as the unlockables route lists them.</summary>
    private static List<object> Owned(Account account, string kind) =>
        Unlocked(account).Where(id => kinds.TryGetValue(kind, out List<string> ids) && ids.Contains(id)).Select(id => (object)new { metadataId = id, unlocked = true }).ToList();

    private static object GetOffers(string callerId)
    {
        lock (gate) return ShopAnswer(Caller(callerId), true, "Success");
    }

    private static object BuyOffer(string callerId, object data)
    {
        lock (gate)
        {
            Account account = Caller(callerId);
            JObject offer = offers.Find(o => (string)o["id"] == (string)JObject.FromObject(data)["offerId"]);
            string currency = (string)offer?["currency1"]?["currencyType"];
            int cost = (int?)offer?["currency1"]?["value"] ?? 0;
            bool owned = account != null && offer != null && account.Unlocked.Contains((string)offer["unlockableId1"]);
            bool paid = account != null && currency != null && !owned && account.Wallets.TryGetValue(currency, out long balance) && balance >= cost;
            if (paid)
            {
                account.Wallets[currency] -= cost;
                account.Unlocked.Add((string)offer["unlockableId1"]);
            }
            return ShopAnswer(account, paid, paid ? "Success" : account == null ? "not signed in" : offer == null ? "no such offer"
                : owned ? "owned already" : currency == null ? "sold in the store" : "not enough " + currency);
        }
    }

    /// <summary>The shop's answer: how it went, the account's balances, the offers and what the account has unlocked.</summary>
    private static object ShopAnswer(Account account, bool success, string status) => new
    {
        isSuccess = success && account != null,
        statusText = account == null ? "not signed in" : status,
        Currency = account?.Wallets.ToDictionary(pair => pair.Key, pair => (int)pair.Value),
        CurrentOffers = offers.Select(offer => Served(offer, account)),
        UnlockedCosmetics = account != null ? account.Unlocked.ToArray() : new string[0],
    };

    /// <summary>The offer as the account sees it: its unlockable is bought once (maxPurchase 1), purchased once the account owns it.</summary>
    private static JObject Served(JObject offer, Account account)
    {
        JObject served = (JObject)offer.DeepClone();
        served["maxPurchase"] = 1;
        served["purchased"] = account != null && account.Unlocked.Contains((string)offer["unlockableId1"]) ? 1 : 0;
        return served;
    }
}
