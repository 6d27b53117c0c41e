namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The reference as data sent over the network (its entity's user id), and references compared
    /// by their entity: two references to one entity are equal.
    /// </summary>
    public partial class EntityReference
    {
        /// <summary>The reference as one value to send: its entity's user id.</summary>
        public object FormOneData() => Id;

        /// <summary>The reference as the values to send.</summary>
        public object[] FormManyData() => new object[] { FormOneData() };

        public override bool Equals(object other) =>
            other is EntityReference reference && ReferenceEquals(reference.playableEntity, playableEntity);

        public override int GetHashCode() => playableEntity is null ? 0 : playableEntity.GetHashCode();
    }
}
