using System.Collections.Generic;

namespace Data
{
    /// <summary>
    /// The player's data in the pet menus: their unlockables, their inventory's currencies and the pet they show.
    /// </summary>
    public partial class DataManager : Singleton<DataManager>
    {
        /// <summary>
        /// A reference list of unlockables, by id.
        /// </summary>
        public class UnlockablesReference
        {
            public Dictionary<string, string> List = new Dictionary<string, string>();
        }

        /// <summary>
        /// The player's unlockables.
        /// </summary>
        public class UnlockablesData
        {
            public UnlockablesReference UnlockablesRef = new UnlockablesReference();
        }

        /// <summary>
        /// The player's game data.
        /// </summary>
        public class UserGameData
        {
            public UnlockablesData UserUnlockablesData = new UnlockablesData();
        }

        /// <summary>
        /// The pet shown now: the number of its back item (0 for none).
        /// </summary>
        public class PetData
        {
            public int BackItem;
        }

        public UserGameData GameData = new UserGameData();

        public static PetData CurrentPetData = new PetData();

        /// <summary>The amount of each currency in the player's inventory.</summary>
        public static readonly Dictionary<InventoryType, int> Inventory = new Dictionary<InventoryType, int>();

        public static void ChangeInventoryCurrency(InventoryType type, AddOrSubtractType change, int amount)
        {
            Inventory.TryGetValue(type, out int current);
            Inventory[type] = change == AddOrSubtractType.ADD ? current + amount : current - amount;
        }
    }
}
