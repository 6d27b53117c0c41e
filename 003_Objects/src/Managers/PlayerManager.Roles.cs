using Handlers.GameHandlers.PlayerHandlers;

namespace Managers
{
    public partial class PlayerManager
    {
        /// <summary>Runs the action on every player entity.</summary>
        public static void PlayerProcess(System.Action<PlayableEntity> action)
        {
            foreach (var entity in System.Linq.Enumerable.ToList(PlayerController.PlayerControllers.Values))
                if (entity != null) action(entity);
        }

        /// <summary>The player property telling whether the player walked into the ship's core.</summary>
        public const string ENTERED_CORE = "entered_core";

        /// <summary>The local player's script (its entity); null before it spawns.</summary>
        public static PlayableMonoBehaviour LocalPlayerScript => PlayableEntity.Instance;

        /// <summary>The local player's entity (the root of its objects); null before it spawns.</summary>
        public static PlayableEntity localPlayerRoot => PlayableEntity.Instance;
    }
}
