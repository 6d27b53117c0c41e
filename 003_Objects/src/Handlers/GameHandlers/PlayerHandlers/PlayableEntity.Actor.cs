namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayableEntity
    {
        /// <summary>The Photon actor number of the entity's owner; -1 when it has none.</summary>
        public int GetActorNumber() => photonView != null && photonView.Owner != null ? photonView.Owner.ActorNumber : -1;
    }
}
