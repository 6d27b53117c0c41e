using System;
using System.Collections.Generic;

/// <summary>The pets the live ops offer, among them the pets of the week.</summary>
[Serializable]
public class PetOfTheWeekHandler
{
    /// <summary>The offered pets; null until the live ops sent them.</summary>
    public List<PetInfo> pets;

    /// <summary>One offered pet.</summary>
    [Serializable]
    public class PetInfo
    {
        public string id;
        /// <summary>The pet is a pet of the week.</summary>
        public bool petOfTheWeek;
        /// <summary>A PetState, as its number.</summary>
        public int state;
        /// <summary>The window (epoch seconds) the pet is offered in.</summary>
        public long startDate;
        public long endDate;
        /// <summary>The path of the pet's button picture, without its extension.</summary>
        public string btnTexturePath;
        /// <summary>The store's offers (type and step joined) the pet is sold through; the earliest one's end is the pet's expiry.</summary>
        public List<string> offerKeys = new List<string>();
    }
}
