using UnityEngine;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers
{
    public partial class OutfitUnlockableGridItem
    {
        /// <summary>The gender the cosmetic is for.</summary>
        public int gender;

        /// <summary>The class (slot) of the cosmetic.</summary>
        public string className => unlockableInfo != null ? unlockableInfo.className : string.Empty;

        /// <summary>The cosmetic's object in the grid.</summary>
        public GameObject unlockable => unlockablePrefab != null ? unlockablePrefab.gameObject : gameObject;

        public OutfitPresetUnlockablePreview outfitPreview => unlockablePrefab != null ? unlockablePrefab.outfitPreview : null;

        public Button actionButton => unlockablePrefab != null ? unlockablePrefab.actionButton : null;
    }
}
