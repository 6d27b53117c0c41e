using Assets.Scripts.Objects;

namespace Objects
{
    /// <summary>What the backend answers about a shop purchase: the new balances, the offers now and the cosmetics unlocked.</summary>
    public partial class BackendResponse
    {
        public System.Collections.Generic.Dictionary<string, int> Currency;
        public PlayerOffers[] CurrentOffers;
        public string[] UnlockedCosmetics;
    }
}
