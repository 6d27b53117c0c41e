using System.Collections.Generic;

namespace Objects
{
    /// <summary>
    /// What buying the unlockable costs, by purchase option (the first is the main one), the free
    /// currency it can also be had for, and what the player holds of the currency.
    /// </summary>
    public partial class UnlockableInfo
    {
        /// <summary>The purchase options; with none, the unlockable's cost is the one option.</summary>
        public List<Cost> purchaseOptions = new List<Cost>();

        /// <summary>The free currency the unlockable can also be bought with; none when blank.</summary>
        public string freeCurrencyType;

        /// <summary>The item's name as the shop shows it.</summary>
        public string itemName => rawUnlockable != null ? rawUnlockable.name : id;

        private Cost GetOption(int index) =>
            index >= 0 && index < purchaseOptions.Count ? purchaseOptions[index] : unlockableCost;

        public long GetCost(int index = 0) => GetOption(index).amount;

        public string GetCurrencyType(int index = 0) => GetOption(index).currency;

        public string GetFreeCurrencyType(int index) => freeCurrencyType;

        /// <summary>What the player holds of the main option's currency.</summary>
        public long GetCurrencyBalance() => ClawMachine.CurrencyManager.instance.GetBalance(GetCurrencyType());
    }
}
