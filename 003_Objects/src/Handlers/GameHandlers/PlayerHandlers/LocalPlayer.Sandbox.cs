using System;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class LocalPlayer
    {
        /// <summary>The local entity's number in the sandbox (-1 without one).</summary>
        public static int UniqueId => PlayableEntity.Instance != null ? PlayableEntity.Instance.UniqueId : -1;

        /// <summary>The local entity's role; set, the entity takes a new role of that type.</summary>
        public static RoleType Role
        {
            get => PlayableEntity.Instance != null ? PlayableEntity.Instance.Playable.EntityType : RoleType.None;
            set => PlayerSpawnerMethods.SpawnPlayerRole(PlayableEntity.Instance, value);
        }

        /// <summary>Whether there is a local entity.</summary>
        public static bool IsValid() => PlayableEntity.Instance != null;

        /// <summary>The local player's data of that kind (the role, by name), as T.</summary>
        public static T GetData<T>(EDataType type)
        {
            object value = type switch
            {
                EDataType.Role => Role.ToString(),
                _ => null
            };
            return (T)Convert.ChangeType(value, typeof(T));
        }

        /// <summary>The local player takes the body: that entity becomes the local one.</summary>
        public static void Possess(EntityMovement body)
        {
            PlayableEntity previous = PlayableEntity.Instance;
            if (previous != null && previous != body.Entity)
                previous.IsLocal = false;
            body.Entity.IsLocal = true;
            if (body.Entity is PlayerController controller)
            {
                PlayerController.LocalPlayerController = controller;
                Instance.controller = controller;
            }
        }
    }
}
