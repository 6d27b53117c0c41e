using System;
using System.Collections.Generic;
using Handlers;

namespace ClawMachine
{
    public partial class PetOfTheWeek
    {
        /// <summary>The pet's variants, each with its shown name; the first is the pet's own.</summary>
        public List<IceCreamVariant> iceCreamVariants = new List<IceCreamVariant>();

        /// <summary>One variant of the pet.</summary>
        [Serializable]
        public class IceCreamVariant
        {
            public string name;
        }

        /// <summary>The current pet of the week (the store's first), or null when the store has none.</summary>
        public static PetOfTheWeek GetPetOfTheWeek() =>
            DataHandler.externalData.petOfTheWeek.Count > 0 ? DataHandler.externalData.petOfTheWeek[0] : null;

        /// <summary>The store's offers the pet is sold through; the earliest one's end is when the pet expires.</summary>
        public static IEnumerable<string> GetExpiry(PetOfTheWeekHandler.PetInfo petOfTheWeek) => petOfTheWeek.offerKeys;
    }
}
