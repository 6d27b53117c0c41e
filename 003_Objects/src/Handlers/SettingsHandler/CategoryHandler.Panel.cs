using System;
using TMPro;
using UnityEngine;

namespace Handlers.SettingsHandler
{
    /// <summary>
    /// The category as the room's settings panel uses it: the group of settings it opens, its place,
    /// its title, what selecting it does, and each mode's how-to-play option for it.
    /// </summary>
    public partial class CategoryHandler
    {
        /// <summary>A mode's how-to-play option for the category: whether it is the one chosen.</summary>
        [Serializable]
        public class HowToPlayOption
        {
            public bool chosen;
        }

        public EGameMode categoryGroup;
        public int index;
        public TMP_Text categoryTitle;
        public Action onSelect;
        public Utilities.SerializableDictionary<EGameMode, HowToPlayOption> htpCategoryOptions = new Utilities.SerializableDictionary<EGameMode, HowToPlayOption>();

        /// <summary>Opens the category's settings when it is the one selected, else folds them.</summary>
        public void Collapse()
        {
            if (container != null)
                container.SetActive(toggle != null && toggle.isOn);
        }

        public void SetInteractable(bool interactable)
        {
            if (toggle != null)
                toggle.interactable = interactable;
        }
    }
}
