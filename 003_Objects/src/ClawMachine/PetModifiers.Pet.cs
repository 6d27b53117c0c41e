using System;
using System.Collections.Generic;

namespace ClawMachine
{
    /// <summary>The pet a modifier set belongs to, as its info card shows it.</summary>
    public partial class PetModifiers
    {
        public string petName;
        public string petInfo;
        public string petType;
        /// <summary>Common, Legendary, Founders, Exclusive...</summary>
        public string petRarity;
        /// <summary>0: money, 1: dust, 2: only with the pass; other values show the bare price.</summary>
        public int priceType;
        public int referencePrice;
        /// <summary>The pet's traits by name.</summary>
        public List<string> Traits = new();
    }
}
