using System;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.GameHandlers
{
    public partial class PlayerHandler
    {
        /// <summary>Runs the action on every player entity of the network owner (actor number).</summary>
        public void AllPlayerInBulkAction(int ownerActorNumber, Action<PlayableEntity> action)
        {
            foreach (var entity in PlayableEntity.PlayableEntities.Values.ToList())
                if (entity != null && entity.PhotonView != null && entity.PhotonView.OwnerActorNr == ownerActorNumber)
                    action(entity);
        }
    }
}
