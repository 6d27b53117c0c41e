using System.Collections.Generic;
using Objects;
using UnlockableType = BaseUnlockablePrefabHandler.UnlockableType;

/// <summary>
/// The local player's cosmetics: the ones equipped by type, the franchise cosmetics owned, and
/// whether the vote cards show the roles' colours.
/// </summary>
public class LocalUnlockablesInfo
{
    /// <summary>The cosmetic equipped of each type the vote cards show (an empty one when none is).</summary>
    public readonly Dictionary<UnlockableType, UnlockableInfo> equippedUnlockables = new Dictionary<UnlockableType, UnlockableInfo>
    {
        [UnlockableType.Hat] = new UnlockableInfo(),
        [UnlockableType.Clothes] = new UnlockableInfo(),
        [UnlockableType.Bits] = new UnlockableInfo(),
        [UnlockableType.Eyes] = new UnlockableInfo(),
        [UnlockableType.Banner] = new UnlockableInfo()
    };

    public bool revealRoleColorInVotePrefab;

    public List<UnlockableInfo> DA_FranchiseClothesList = new List<UnlockableInfo>();

    public List<UnlockableInfo> DA_FranchiseHatList = new List<UnlockableInfo>();

    public List<UnlockableInfo> DA_FranchiseEyesList = new List<UnlockableInfo>();

    public List<UnlockableInfo> DA_FranchiseBannerList = new List<UnlockableInfo>();
}

public partial class LocalPlayerData
{
    /// <summary>The cosmetics of offline play.</summary>
    public static LocalUnlockablesInfo unlockablesInfo = new LocalUnlockablesInfo();

    /// <summary>The cosmetics of online play (as the server keeps them).</summary>
    public static LocalUnlockablesInfo onlineUnlockablesInfo = new LocalUnlockablesInfo();
}
