/*
 * Nested dictionary of UserUnlockable entries keyed on two string levels.
 */
using System;
using System.Collections.Generic;

namespace Objects
{
    [Serializable]
    public class ProcessGoldPurchase
    {
        public Dictionary<string, Dictionary<string, UserUnlockable>> unlockables;
    }
}
