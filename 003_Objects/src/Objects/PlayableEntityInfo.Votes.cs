using System.Collections.Generic;
using UnlockableType = BaseUnlockablePrefabHandler.UnlockableType;

namespace Objects;

/// <summary>The player's info as the meeting's vote cards read it.</summary>
public partial class PlayableEntityInfo
{
    /// <summary>Whether the player hides as the mystery goose (its looks and role are not shown).</summary>
    public bool isMysteryGoose;

    public string id => playerId;

    public RoleType roleType => playerRole != null ? playerRole.RoleType : RoleType.None;

    public EPlayableEntityState entityState => isGhost ? EPlayableEntityState.Dead : EPlayableEntityState.Alive;

    /// <summary>The cosmetics the player wears, by type (an empty id where it wears none).</summary>
    public Dictionary<UnlockableType, UnlockableInfo> equippedUnlockables => new Dictionary<UnlockableType, UnlockableInfo>
    {
        [UnlockableType.Hat] = new UnlockableInfo { id = hatId },
        [UnlockableType.Clothes] = new UnlockableInfo { id = clothesId },
        [UnlockableType.Bits] = new UnlockableInfo { id = null },
        [UnlockableType.Eyes] = new UnlockableInfo { id = eyesId },
        [UnlockableType.Banner] = new UnlockableInfo { id = bannerId }
    };
}
