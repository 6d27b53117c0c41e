using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// The pet's item slots: where a bauble (C) and a back item (D) are attached, and the edit panels that list them.
    /// </summary>
    public class ItemController : MonoBehaviour
    {
        public enum ItemType
        {
            NONE,
            BAUBLE,
            BACK
        }

        public Transform itemPivotC;
        public Transform itemPivotD;
        public GameObject editPanelParent;
        public List<GameObject> backEditPanelItems = new List<GameObject>();
        public ItemType _itemTypeD;

        /// <summary>Attaches the item of slot D to the pet: the pet's back item is put on the slot's pivot.</summary>
        public void AttachItem(Transform pet)
        {
            var petController = pet.GetComponent<PetController>();
            if (petController == null || petController.itemD == null || itemPivotD == null)
                return;
            petController.itemD.transform.SetParent(itemPivotD, false);
        }
    }
}
