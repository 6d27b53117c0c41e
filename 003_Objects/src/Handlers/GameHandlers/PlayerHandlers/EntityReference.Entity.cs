namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class EntityReference
    {
        /// <summary>The entity, as a T; null when it is not one.</summary>
        public T GetEntity<T>() where T : PlayableEntity => playableEntity as T;
    }
}
