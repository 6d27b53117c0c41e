/*
 * A grid item that pairs an achievement with its prefab handler.
 */
using Handlers.PrefabAttachedHandlers;

namespace Handlers.LobbyHandlers {
    public class AchievementGridItem : GridItem {
        public Achievement achievement;
        public AchievementPrefabHandler achievementPrefab;
    }
}
