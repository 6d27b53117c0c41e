using System;
using UnityEngine.UI;

namespace Handlers.LobbyHandlers
{
    public partial class OutfitPresetUnlockable
    {
        /// <summary>Raised when a cosmetic is targeted (picked to be shown) in any outfit panel.</summary>
        public static event Action<Objects.UnlockableInfo> OnUnlockableTargeted;

        public Button actionButton;

        public OutfitPresetUnlockablePreview outfitPreview;

        /// <summary>The cosmetic as the shop lists it.</summary>
        public Objects.Unlockable UnlockableClass => unlockableInfo != null ? unlockableInfo.rawUnlockable : null;

        /// <summary>Targets this cosmetic.</summary>
        public void Target() => OnUnlockableTargeted?.Invoke(unlockableInfo);
    }
}
