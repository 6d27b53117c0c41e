using System.Collections.Generic;

namespace Objects
{
    public static partial class UnlockableHelper
    {
        /// <summary>The unlockables' materials and pictures.</summary>
        public static UnlockableAssets Instance => UnlockableAssets.Instance;

        /// <summary>The items a look wears, in slot order (hat, clothes, eyes); empty slots are left out.</summary>
        public static List<UnlockableInfo> GetOrderedUnlockablesInUse(NPCCosmetic appearance)
        {
            var list = new List<UnlockableInfo>();
            if (appearance == null)
                return list;
            void Add(string id, global::BaseUnlockablePrefabHandler.UnlockableType type)
            {
                if (!string.IsNullOrEmpty(id))
                    list.Add(new UnlockableInfo { id = id, type = type });
            }
            Add(appearance.hatId, global::BaseUnlockablePrefabHandler.UnlockableType.Hats);
            Add(appearance.clothesId, global::BaseUnlockablePrefabHandler.UnlockableType.Clothes);
            Add(appearance.eyesId, global::BaseUnlockablePrefabHandler.UnlockableType.Eyes);
            return list;
        }
    }
}
