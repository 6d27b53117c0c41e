using UnityEngine;

public partial class MapsData
{
    /// <summary>The maps' data by map id, from its asset in Resources (empty when there is none).</summary>
    public static void GetEMapsData(out EMapsData data)
    {
        data = Resources.Load<EMapsData>(nameof(EMapsData));
        if (data == null) data = ScriptableObject.CreateInstance<EMapsData>();
    }
}
