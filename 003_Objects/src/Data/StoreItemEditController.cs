using System;
using UnityEngine;
using UnityEngine.UI;

namespace Data
{
    /// <summary>
    /// An item in the customization's edit list: its data, its pictures, and the toggle that shows whether it is worn.
    /// </summary>
    public class StoreItemEditController : MonoBehaviour
    {
        /// <summary>
        /// An item's id.
        /// </summary>
        [Serializable]
        public class UnlockableRef
        {
            public string id;
        }

        /// <summary>
        /// The item's data: its id and its pictures' names.
        /// </summary>
        [Serializable]
        public class StoreItemData
        {
            public UnlockableRef unlockable = new UnlockableRef();
            public string spriteName;
            public string spriteNameAlt;
        }

        public StoreItemData itemData;
        public Toggle unlockableContainer;
        public string UnEquipString = "Un-Equip";
    }
}
