using System;
using System.Collections.Generic;
using Objects;

namespace Managers
{
    /// <summary>
    /// The local player's unlockables: what they own and what they have equipped.
    /// </summary>
    public partial class UnlockablesManager : Singleton<UnlockablesManager>
    {
        [Serializable]
        public class OwnedUnlockable
        {
            public string metadataId;
            public bool unlocked;
        }

        /// <summary>What the player owns, by kind (the kinds named as BaseUnlockablePrefabHandler.UnlockableType's).</summary>
        [Serializable]
        public class OwnedUnlockables
        {
            public List<OwnedUnlockable> Stingers = new();
            public List<OwnedUnlockable> Hats = new();
            public List<OwnedUnlockable> Clothes = new();
        }

        [Serializable]
        public class EquippedSlot
        {
            public int index;
        }

        [Serializable]
        public class EquippedUnlockables
        {
            public EquippedSlot Stinger = new();
        }

        public OwnedUnlockables unlockables = new();
        public EquippedUnlockables data = new();
        /// <summary>
        /// Equipped unlockables whose value is kept obscured (the username), one per kind.
        /// </summary>
        public List<ObscuredData> equippedObscuredData = new();

        public bool TryGetEquippedObscuredData(EUnlockables kind, out ObscuredData obscuredData)
        {
            obscuredData = equippedObscuredData.Find(d => d.kind == kind);
            return obscuredData != null;
        }
    }
}
