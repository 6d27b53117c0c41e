using Objects.UI;
using UnityEngine;

namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The local player as the Bloodhaven roles change it: its speed, tint, vision, hat and
    /// abilities, all applied to the local entity.
    /// </summary>
    public partial class LocalPlayer
    {
        private static float speedMultiplier = 1f;
        private static float roleFOV = 1f;
        private static float? baseOrthographicSize;

        /// <summary>While set, the local action text keeps what an ability wrote into it.</summary>
        public static bool SuppressUpdateLocalActionText;

        /// <summary>Whether the local player may use vents.</summary>
        public static bool VentUsageEnabled = true;

        /// <summary>How long a kill lock lasts, as a multiple of its normal length.</summary>
        public static float KillLockDurationMultiplier = 1f;

        /// <summary>How far the local player sees, as a multiple of its normal sight.</summary>
        public static float CharacterVision { get; private set; } = 1f;

        /// <summary>Whether the kill button shows the kill range.</summary>
        public static bool KillButtonFOVVisible { get; private set; } = true;

        public static KillButtonHandler KillButtonHandler { get; } = new KillButtonHandler();

        public static PlayableEntity Entity => PlayableEntity.Instance;

        public static string PlayerId => Entity != null ? Entity.PlayerId : null;

        /// <summary>Whether a sabotage runs on the map now.</summary>
        public static bool IsSabotaged => !string.IsNullOrEmpty(MapHandler.CurrentSabotage);

        public static CorruptionRoomHandler CurrentRoomHandler => Entity != null ? Entity.CurrentRoomHandler : null;

        /// <summary>The local player's speed, as a multiple of its normal speed.</summary>
        public static float SpeedMultiplier
        {
            get => speedMultiplier;
            set
            {
                var controller = Instance.controller;
                if (controller != null && speedMultiplier != 0f)
                    controller.MovementSpeed = controller.MovementSpeed / speedMultiplier * value;
                speedMultiplier = value;
            }
        }

        /// <summary>The tint over the local player's sprites.</summary>
        public static Color ColourMultiplier
        {
            set
            {
                if (Entity == null) return;
                foreach (var sprite in Entity.GetComponentsInChildren<SpriteRenderer>(true))
                    sprite.color = value;
            }
        }

        /// <summary>Takes the local player's hat off.</summary>
        public static void RemoveHat()
        {
            if (Entity != null) Entity.CheckHatSprite(CosmeticsData.CST_EMPTY_HATS);
        }

        /// <summary>Widens (above 1) or narrows the view of the main camera.</summary>
        public static void SetRoleFOV(float fov)
        {
            roleFOV = fov;
            var camera = Camera.main;
            if (camera == null) return;
            baseOrthographicSize ??= camera.orthographicSize;
            camera.orthographicSize = baseOrthographicSize.Value * roleFOV;
        }

        /// <summary>Gives the main camera its normal view back.</summary>
        public static void ClearRoleFOV() => SetRoleFOV(1f);

        /// <summary>The local player tries to kill the target (the server checks the kill).</summary>
        public static void AttemptKill(PlayableEntity target)
        {
            if (Entity != null && target != null) Entity.Player.CmdCheckMurder(target.Player);
        }

        /// <summary>The local player as its entity.</summary>
        public static implicit operator PlayableEntity(LocalPlayer localPlayer) => localPlayer != null ? Entity : null;

        public static void SetKillButtonFOVVisibility(bool visible) => KillButtonFOVVisible = visible;

        public static void SetCharacterVision(float vision) => CharacterVision = vision;

        /// <summary>The local player's ability in the slot; null when it holds none there.</summary>
        public static Capacity Ability(int slot) => Entity != null && slot >= 0 && slot < Entity.Capacities.Count ? Entity.Capacities[slot] : null;

        public static bool FindAbility<T>(out T ability) where T : Capacity
        {
            ability = null;
            return Entity != null && Entity.FindAbility(out ability);
        }
    }
}
