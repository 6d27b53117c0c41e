/*
 * A grid item pairing unlockable info with an outfit preset unlockable prefab.
 */
using Objects;

namespace Handlers.LobbyHandlers {
    public partial class OutfitUnlockableGridItem : GridItem {
        public UnlockableInfo unlockableInfo;
        public OutfitPresetUnlockable unlockablePrefab;
    }
}
