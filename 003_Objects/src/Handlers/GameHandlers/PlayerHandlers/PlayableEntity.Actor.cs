namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayableEntity
    {
        /// <summary>The Photon actor number of the entity's owner; -1 when it has none.</summary>
        public int GetActorNumber() => photonView != null && photonView.Owner != null ? photonView.Owner.ActorNumber : -1;

        /// <summary>The owner's actor number.</summary>
        public int Actor => GetActorNumber();

        /// <summary>True when this client controls the entity.</summary>
        public bool IsMine => photonView != null && photonView.IsMine;

        /// <summary>Set while the entity is under water.</summary>
        public bool IsUnderwater;
    }
}
