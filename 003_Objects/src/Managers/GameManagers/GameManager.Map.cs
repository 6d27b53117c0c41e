using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The game mode the match is played in.</summary>
        public EGameMode modeOfPlay;

        /// <summary>The local player's entity.</summary>
        public PlayableEntity localPlayer => PlayerManager.LocalEntity;

        /// <summary>
        /// The features of the map in play: those the map turns on and off, then its other feature objects (its sounds...);
        /// none when the map has no features.
        /// </summary>
        public MapFeature[] MapFeatures
        {
            get
            {
                MapFeature[] listed = (GameplayMapManager.Instance as IMapWithFeatures)?.GetMapFeatures() ?? new MapFeature[0];
                return GameplayMapManager.Instance == null ? listed
                    : listed.Concat(GameplayMapManager.Instance.GetComponentsInChildren<MapFeature>(true).Except(listed)).ToArray();
            }
        }
    }
}
