using TMPro;
using UnityEngine;

namespace Handlers.MenuSceneHandlers
{
    /// <summary>
    /// A locked map tile's cover: the map it stands for, and what it costs to unlock.
    /// </summary>
    public class MapLockScreenHandler : MonoBehaviour
    {
        /// <summary>The part that tells how long the map stays locked.</summary>
        public GameObject lockedRemain;
        public TMP_Text costText;

        /// <summary>The map this cover stands for.</summary>
        public MapsData.MapBubble mapToUnlock;

        public void SetMapToUnlock(MapsData.MapBubble map)
        {
            mapToUnlock = map;
            if (costText != null)
                costText.SetText(map.unlockCost ?? string.Empty);
        }
    }
}
