using System.Globalization;

namespace Objects
{
    /// <summary>
    /// The pack as the store button shows it: the product read from this entry, the IAP money it
    /// costs and its discounted price.
    /// </summary>
    public partial class AvailableIAPV2
    {
        /// <summary>How many coins the pack gives.</summary>
        public int count;

        /// <summary>The pack's price in IAP money while discounted (0 when not discounted).</summary>
        public int Discounted;

        /// <summary>The pack's price in IAP money.</summary>
        public int IAP;

        public IAPProduct Product => new IAPProduct(this);
    }

    /// <summary>The product an IAP entry sells, read from the entry's fields.</summary>
    public class IAPProduct
    {
        private readonly AvailableIAPV2 iap;

        public IAPProduct(AvailableIAPV2 _iap) => iap = _iap;

        public int Type => iap.iapProductType;

        public string Title => iap.name;

        public IAPProductIcon Icon => new IAPProductIcon(iap.iapDownload != null ? iap.iapDownload.image : null);

        /// <summary>What the purchase rewards: the entry's id.</summary>
        public string RewardRef => iap.iapId;

        public int Count => iap.count;

        public int AmountType => iap.iapType;

        /// <summary>The prices the pack can be paid in: its price in cents, as IAP money.</summary>
        public IAPProductCurrency[] Currencies => new[] { new IAPProductCurrency(CurrencyType.IAPMoney, PriceInCents()) };

        private int PriceInCents() =>
            decimal.TryParse(iap.price, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal price) ? (int)(price * 100) : 0;
    }

    public class IAPProductIcon
    {
        public IAPProductIcon(UnityEngine.Sprite _sprite) => Sprite = _sprite;

        public UnityEngine.Sprite Sprite { get; }
    }

    public class IAPProductCurrency
    {
        public IAPProductCurrency(CurrencyType _type, int _value)
        {
            Type = _type;
            Value = _value;
        }

        public CurrencyType Type { get; }

        public int Value { get; }
    }
}
