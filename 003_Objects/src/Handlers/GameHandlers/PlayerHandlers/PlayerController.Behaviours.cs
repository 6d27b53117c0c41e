namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class PlayerController
    {
        private EntitySetup playerSetup;
        private EntityVisualManager visualManager;

        /// <summary>The parts the player is set up with (trail, controls).</summary>
        public EntitySetup PlayerSetup => playerSetup ??= new EntitySetup(this);

        /// <summary>How the player is shown.</summary>
        public EntityVisualManager VisualManager => visualManager ??= new EntityVisualManager(this);

        /// <summary>The arrow over the player (added the first time it is asked for).</summary>
        public ArrowBehaviour PlayerArrowBehaviour => GetComponentInChildren<ArrowBehaviour>(true) ?? gameObject.AddComponent<ArrowBehaviour>();

        /// <summary>The message over the player's head (added the first time it is asked for).</summary>
        public MessageOverheadBehaviour MessageOverheadBehaviour => GetComponentInChildren<MessageOverheadBehaviour>(true) ?? gameObject.AddComponent<MessageOverheadBehaviour>();
    }
}
