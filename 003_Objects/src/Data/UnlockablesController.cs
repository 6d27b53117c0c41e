using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// Equips and unequips the player's unlockables: the item worn in each slot, and for a while (temp) the one tried on.
    /// </summary>
    public static class UnlockablesController
    {
        public static readonly Dictionary<string, string> Equipped = new Dictionary<string, string>();
        public static readonly Dictionary<string, string> TempEquipped = new Dictionary<string, string>();

        /// <summary>Puts the item on its slot (equip) or takes it off.</summary>
        public static void ToggleUnlockable(string id, string type, string slot, bool equip = true, bool temp = false)
        {
            var slots = temp ? TempEquipped : Equipped;
            if (equip)
                slots[slot] = id;
            else if (slots.TryGetValue(slot, out var worn) && worn == id)
                slots.Remove(slot);
        }
    }
}
