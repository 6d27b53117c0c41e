using System;
using System.Collections.Generic;
using System.Linq;
using Objects;

namespace Utilities
{
    /// <summary>
    /// The claw machine's prize texts and lookups: percentages, honks, the unlockables of a kind and
    /// their localised titles.
    /// </summary>
    public static partial class Utilities
    {
        /// <summary>The kinds of unlockable a player can only win once.</summary>
        private static readonly HashSet<string> noDuplicateKinds = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "goose", "banner", "banners", "cards" };

        /// <summary>The honks a prize tier pays out, by tier.</summary>
        private static readonly int[] honksByTier = { 0, 50, 100, 250 };

        /// <summary>A chance from 0 to 1 as a percentage with up to two decimals, e.g. 0.025 is "2.5%".</summary>
        public static string FormatPercentage(double chance) => (chance * 100.0).ToString("0.##") + "%";

        /// <summary>An amount of honks with thousands separators.</summary>
        public static string FormatHonk(int honks) => honks.ToString("N0");

        /// <summary>The honks the tier pays out; the highest tier's for tiers past the table.</summary>
        public static int GetHonksFromTier(int tier) => honksByTier[Math.Clamp(tier, 0, honksByTier.Length - 1)];

        /// <summary>Whether unlockables of the kind can only be won once.</summary>
        public static bool GetNoDuplicatesList(string kind) => kind != null && noDuplicateKinds.Contains(kind);

        /// <summary>The game's unlockables of the kind (its name, any case), by id.</summary>
        public static Dictionary<string, UnlockableInfo> GetUnlockableInfoDic(string kind)
        {
            return global::Globals.Instance.allUnlockables.Values
                .Where(u => u != null && string.Equals(u.type.ToString(), kind, StringComparison.OrdinalIgnoreCase))
                .GroupBy(u => u.id)
                .ToDictionary(g => g.Key, g => g.First());
        }

        /// <summary>The unlockable of the tier and kind: a tier's own info, whose loc names the tier.</summary>
        public static UnlockableInfo GetUnlockableInfo(string tier, string kind)
        {
            return GetUnlockableInfoDic(kind).Values.FirstOrDefault(u => string.Equals(u.tier, tier, StringComparison.OrdinalIgnoreCase))
                ?? new UnlockableInfo { uniqueName = tier, displayName = tier };
        }

        /// <summary>The loc key of an unlockable's title, by its unique id and kind.</summary>
        public static string GetUnlockableLocalisedTitle(string uniqueId, BaseUnlockablePrefabHandler.UnlockableType kind) =>
            I2.Loc.LocalizationManager.GetTranslation(kind.ToString().ToLowerInvariant() + "_" + uniqueId + "_title");

        public static string GetUnlockableLocalisedDescription(string uniqueId, BaseUnlockablePrefabHandler.UnlockableType kind) =>
            I2.Loc.LocalizationManager.GetTranslation(kind.ToString().ToLowerInvariant() + "_" + uniqueId + "_description");
    }
}
