namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The entity's body parts.</summary>
        public BodyPartHandler BodyPartHandler => GetComponentInChildren<BodyPartHandler>(true);
    }
}
