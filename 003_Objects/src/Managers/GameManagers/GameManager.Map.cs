using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The game mode the match is played in.</summary>
        public EGameMode modeOfPlay;

        /// <summary>The local player's entity.</summary>
        public PlayableEntity localPlayer => PlayerManager.LocalEntity;

        /// <summary>The features of the map in play; none when the map has no features.</summary>
        public MapFeature[] MapFeatures => (GameplayMapManager.Instance as IMapWithFeatures)?.GetMapFeatures() ?? new MapFeature[0];
    }
}
