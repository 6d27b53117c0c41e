namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// Finds the players' objects by their network actor.
    /// </summary>
    public static partial class NetworkController
    {
        /// <summary>The player entity of the actor, or null when the actor has none.</summary>
        public static PlayableEntity GetPlayerObject(int actorNumber)
        {
            foreach (var entity in PlayableEntity.PlayableEntities.Values)
                if (entity != null && entity.PhotonView != null && entity.PhotonView.OwnerActorNr == actorNumber)
                    return entity;
            return null;
        }
    }
}
