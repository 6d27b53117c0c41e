using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Realtime;

namespace Managers
{
    public partial class RoomManager
    {
        /// <summary>A player of the room changed its properties: its player in the match wears the cosmetics they hold.</summary>
        public override void OnPlayerPropertiesUpdate(Player targetPlayer, Hashtable changedProps)
        {
            if (targetPlayer?.UserId != null && PlayableEntity.PlayableEntities.TryGetValue(targetPlayer.UserId, out PlayableEntity entity) && entity is PlayerController player)
                player.WearCosmetics(changedProps, false);
        }
    }
}
