using System.Collections.Generic;
using System.Linq;
using Objects;

namespace Objects;

/// <summary>
/// An NPC's info: the NPC, its items and its team's accounts.
/// </summary>
public partial class PlayableEntityInfo
{
    /// <summary>Set when the info is an NPC's.</summary>
    public bool HasNPC;

    public NPC NPCData;

    /// <summary>The items worn.</summary>
    public List<UnlockableInfo> UnlockablesInfo = new List<UnlockableInfo>();

    /// <summary>The accounts of the team.</summary>
    public List<AccountInfo> Accounts = new List<AccountInfo>();

    public UnlockableInfo Hat => UnlockablesInfo.FirstOrDefault(u => u.type == global::BaseUnlockablePrefabHandler.UnlockableType.Hats);

    public UnlockableInfo Clothes => UnlockablesInfo.FirstOrDefault(u => u.type == global::BaseUnlockablePrefabHandler.UnlockableType.Clothes);

    public UnlockableInfo Eyes => UnlockablesInfo.FirstOrDefault(u => u.type == global::BaseUnlockablePrefabHandler.UnlockableType.Eyes);
}
