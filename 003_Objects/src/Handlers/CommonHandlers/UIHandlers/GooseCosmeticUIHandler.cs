using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Handlers.CommonHandlers.UIHandlers
{
    /// <summary>
    /// A goose drawn in the UI, one image a cosmetic type; shows the cosmetics chosen for it, with a
    /// one-step undo of the last previewed one.
    /// </summary>
    public partial class GooseCosmeticUIHandler : MonoBehaviour
    {
        [Serializable]
        public class CosmeticSlot
        {
            public string type;
            public Image image;
        }

        private const string COSMETICS_PATH = "Cosmetics/";

        [SerializeField] private CosmeticSlot[] slots = new CosmeticSlot[0];

        /// <summary>
        /// When set, UndoSelectPreviewCard takes back the last previewed cosmetic.
        /// </summary>
        public bool undoSelectedCard;

        private readonly Dictionary<string, string> selected = new Dictionary<string, string>();
        private string lastType;
        private string lastPreviousId;
        /// <summary>
        /// Starts over for another entity (or none): no cosmetic chosen yet.
        /// </summary>
        public void Init(Component entity)
        {
            selected.Clear();
            lastType = null;
            UpdateGooseUI();
        }

        public void ChangeCosmeticType(string unlockableType, string unlockableId)
        {
            selected.TryGetValue(unlockableType, out lastPreviousId);
            lastType = unlockableType;
            selected[unlockableType] = unlockableId;
            ShowCosmetic(unlockableType, unlockableId);
        }

        /// <summary>
        /// Loads one variant of a cosmetic (its id with the slot's suffix) into the image of its type.
        /// </summary>
        public void LoadCosmeticItem(string unlockableType, string variantId) => ChangeCosmeticType(unlockableType, variantId);

        public void UpdateGooseUI()
        {
            foreach (CosmeticSlot slot in slots)
                ShowCosmetic(slot.type, selected.TryGetValue(slot.type, out string id) ? id : null);
        }

        public void UndoSelectPreviewCard()
        {
            if (!undoSelectedCard || lastType == null)
                return;

            if (lastPreviousId == null)
                selected.Remove(lastType);
            else
                selected[lastType] = lastPreviousId;
            ShowCosmetic(lastType, lastPreviousId);
            lastType = null;
        }

        public void SetSpecialSkinMaterial(Material material)
        {
            foreach (CosmeticSlot slot in slots)
                if (slot.image != null)
                    slot.image.material = material;
        }

        private void ShowCosmetic(string unlockableType, string unlockableId)
        {
            foreach (CosmeticSlot slot in slots)
            {
                if (slot.type != unlockableType || slot.image == null)
                    continue;

                Sprite sprite = string.IsNullOrEmpty(unlockableId) ? null : Resources.Load<Sprite>(COSMETICS_PATH + unlockableType + "/" + unlockableId);
                slot.image.sprite = sprite;
                slot.image.gameObject.SetActive(sprite != null);
            }
        }
    }
}
