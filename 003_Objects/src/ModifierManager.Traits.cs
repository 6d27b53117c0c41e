using System.Collections.Generic;
using System.Linq;

public static partial class ModifierManager
{
    /// <summary>The traits switched off for now (by the mode or an event), by name.</summary>
    public static List<string> DisabledTraits = new List<string>();

    public partial class SpecialEventInfo
    {
        /// <summary>The discount in percent.</summary>
        public int costReduceAmount;
    }

    /// <summary>A line naming the traits that are switched off for now; empty when none of them is.</summary>
    public static string GetDisabledText(IEnumerable<string> traits)
    {
        List<string> disabled = traits?.Where(DisabledTraits.Contains).ToList() ?? new List<string>();
        return disabled.Count == 0 ? string.Empty : $"\n<color=red>Disabled: {string.Join(", ", disabled)}</color>";
    }
}
