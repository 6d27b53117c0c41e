/*
 * A generic grid item pairing unlockable info with a base unlockable prefab handler.
 */
using Handlers.LobbyHandlers;
using Objects;

namespace Handlers.LobbyHandlers {
    public class UnlockableGridItem : GridItem {
        public UnlockableInfo unlockableInfo;
        public BaseUnlockablePrefabHandler unlockablePrefab;
    }
}
