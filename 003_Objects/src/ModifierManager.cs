using System.Collections.Generic;

/// <summary>
/// The special events (discounts) active now.
/// </summary>
public static partial class ModifierManager
{
    public static List<SpecialEventInfo> ActiveDiscounts = new List<SpecialEventInfo>();

    public partial class SpecialEventInfo
    {
        /// <summary>1 means eligibleItems lists displayNames.</summary>
        public int eligibleItemIdType;
        public List<string> eligibleItems = new List<string>();
    }
}
