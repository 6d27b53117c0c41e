/*
 * A grid item pairing unlockable info with a sandbox cosmetic unlockable prefab.
 */
using Objects;
using Handlers.Sandbox;

namespace Handlers.LobbyHandlers {
    public partial class SandboxUnlockableGridItem : GridItem {
        public UnlockableInfo unlockableInfo;
        public CosmeticSandboxUnlockable unlockablePrefab;
    }
}
