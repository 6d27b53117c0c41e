using UnityEngine;

/// <summary>
/// A bundle shown in the shop and the kind of reward it grants.
/// </summary>
public class BundleInfoHandler : MonoBehaviour
{
    public BundleInfo.RewardTypes reward;
}

public class BundleInfo
{
    public enum RewardTypes
    {
        Unlockables,
    }
}
