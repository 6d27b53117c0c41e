using Objects.PlayerRoles.Classic;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The entity as a gameplay player of the classic roles.</summary>
        public LocalGameplayPlayer GameplayPlayer => LocalGameplayPlayer.For(this);

        /// <summary>An entity without a bomb role of its own lets go of the bomb it was given.</summary>
        public void RemoveNullRoleBomb()
        {
            if (PlayerRole is Bomber || PlayerRole is Kidnapper) return;
            bombed = false;
        }
    }
}
