/*
 * Tiers for unlockable items; the enum is serializable, so stored data depends on these numbers.
 */
using System;

namespace Assets.Scripts.Objects
{
    [Serializable]
    public enum EUnlockableTier
    {
        /// <summary>
        /// Implicit values run from 0 (None) to 12 (Exclusive); inserting a member here shifts
        /// every later one.
        /// </summary>
        None,
        Common,
        Uncommon,
        Rare,
        UltraRare,
        Epic,
        Legendary,
        Exotic,
        Unnamed8,
        Unnamed9,
        Event,
        LimitedTime,
        Exclusive,
        /// <summary>
        /// Explicit values from 999 upward stay fixed.
        /// </summary>
        NoTier = 999,
        Default = 1000,
        Gog = 1001,
        Premium = 1002
    }
}
