using System.Collections.Generic;

public partial class CosmeticsData
{
    /// <summary>The worn cosmetics by kind ("Hat", "Clothes", "Eyes"); kinds worn empty are left out.</summary>
    public Dictionary<string, string> ActiveCosmetics
    {
        get
        {
            var active = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(hat)) active["Hat"] = hat;
            if (!string.IsNullOrEmpty(clothes)) active["Clothes"] = clothes;
            if (!string.IsNullOrEmpty(eyes)) active["Eyes"] = eyes;
            return active;
        }
    }
}
