using Handlers.GameHandlers.PlayerHandlers;

namespace Handlers.GameHandlers
{
    public partial class PlayerHandler
    {
        /// <summary>The local player's view (made on their object on first use); null without a local player.</summary>
        public PlayerAvatarView LocalPlayerView
        {
            get
            {
                PlayableEntity local = PlayableEntity.Instance;
                if (local == null)
                    return null;
                return local.TryGetComponent(out PlayerAvatarView view) ? view : local.gameObject.AddComponent<PlayerAvatarView>();
            }
        }
    }
}
