using System.Collections.Generic;

/// <summary>
/// The special events (discounts) active now.
/// </summary>
public static class ModifierManager
{
    public static List<SpecialEventInfo> ActiveDiscounts = new List<SpecialEventInfo>();

    public class SpecialEventInfo
    {
        /// <summary>1 means eligibleItems lists displayNames.</summary>
        public int eligibleItemIdType;
        public List<string> eligibleItems = new List<string>();
    }
}
