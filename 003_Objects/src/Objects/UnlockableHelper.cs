using System;

namespace Objects
{
    /// <summary>
    /// Which worn slot each kind of gacha unlockable goes in.
    /// </summary>
    public static partial class UnlockableHelper
    {
        /// <summary>The slot of the kind: pets are carried, buddies held, other unlockables are decals; -1 for anything else.</summary>
        public static int GetSlotIndexForType(Type type)
        {
            if (type == typeof(GachaPet)) return PlayerEquippedItems.CARRIABLE;
            if (type == typeof(GachaBuddy)) return PlayerEquippedItems.HELD_ITEM;
            if (type != null && typeof(UnlockableInfo).IsAssignableFrom(type)) return PlayerEquippedItems.DECAL;
            return -1;
        }

        public static bool IsTypeInSlot(int slot, Type type) => slot >= 0 && GetSlotIndexForType(type) == slot;
    }
}
