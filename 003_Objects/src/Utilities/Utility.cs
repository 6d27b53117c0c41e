using System;
using System.Collections.Generic;
using System.Linq;
using Objects;

namespace Utilities
{
    /// <summary>The game's texts kept outside the code (its secondary texts), by key.</summary>
    public static partial class Utility
    {
        /// <summary>The secondary text of the key in the current language.</summary>
        public static string GetSecondaryTextFromJSON(string key) => Localization.Get(key);
    }

    /// <summary>Lookups of cosmetics by their ids.</summary>
    public static class UnlockableIdExtensions
    {
        /// <summary>The franchise of a cosmetic's id: the part before its first '_' (the whole id when it has none).</summary>
        public static string GetUnlockableFranchiseId(this string unlockableId)
        {
            if (string.IsNullOrEmpty(unlockableId))
                return unlockableId;
            int split = unlockableId.IndexOf('_');
            return split < 0 ? unlockableId : unlockableId.Substring(0, split);
        }

        /// <summary>Whether a cosmetic of the id is in the list.</summary>
        public static bool ListContainsNameId(this List<UnlockableInfo> unlockables, string unlockableId) =>
            unlockables != null && unlockables.Any(unlockable => unlockable != null && unlockable.id == unlockableId);
    }

    /// <summary>The status effects in a set of them.</summary>
    public static class StatusEffectIconExtensions
    {
        /// <summary>Every status effect (None left out) whose bits are all in the set.</summary>
        public static IEnumerable<PlayerStatusEffectIconData.EPlayerStatusEffectIcons> GetItemFlags(this PlayerStatusEffectIconData.EPlayerStatusEffectIcons icons)
        {
            int value = (int)icons;
            foreach (PlayerStatusEffectIconData.EPlayerStatusEffectIcons icon in Enum.GetValues(typeof(PlayerStatusEffectIconData.EPlayerStatusEffectIcons)))
            {
                int bits = (int)icon;
                if (icon != PlayerStatusEffectIconData.EPlayerStatusEffectIcons.None && (value & bits) == bits)
                    yield return icon;
            }
        }
    }
}
