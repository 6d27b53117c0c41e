using UnityEngine;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>An item slot of a board: the inventory icon it shows.</summary>
    public class Item : MonoBehaviour
    {
        /// <summary>The object showing the item's icon (its Image).</summary>
        public GameObject Inventory;
    }
}
