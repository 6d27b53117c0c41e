using System;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// A back item in the edit panel: its number, its pictures, and its unequip text.
    /// </summary>
    public class BackItemController : MonoBehaviour
    {
        /// <summary>
        /// The item's texts.
        /// </summary>
        [Serializable]
        public class BackItemData
        {
            public string unequipString = "Un-Equip";
        }

        public int backNum;
        public Sprite itemSprite;
        public Sprite unEquipItemSprite;
        public BackItemData itemData = new BackItemData();
    }
}
