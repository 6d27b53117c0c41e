using System.Collections.Generic;

public partial class PlayerInventory
{
    /// <summary>The gems redeemed with codes: their ids (free offers of these may be taken).</summary>
    public static readonly List<string> CodedGemIDList = new List<string>();
}
