namespace Handlers.GameHandlers.PlayerHandlers
{
    /// <summary>
    /// The entity at the teleporter doors, as the do-not-disturb sign reads it: the door it is set
    /// to, whether the sign may be flipped, its teleport state and whether it is held in place.
    /// </summary>
    public abstract partial class PlayableEntity
    {
        /// <summary>The teleporter door the entity is set to, and switching it.</summary>
        public class TeleporterDoorQuery
        {
            public int currentLocalPlayerTeleporterDoor;

            public void SwitchLocalPlayerTeleporterDoor(int door) => currentLocalPlayerTeleporterDoor = door;
        }

        /// <summary>The entity's teleport state.</summary>
        public class TeleportModule
        {
            private readonly PlayableEntity owner;

            public TeleportModule(PlayableEntity owner) => this.owner = owner;

            /// <summary>Set while a closing teleporter crushes the entity.</summary>
            public bool IsCrushing;

            /// <summary>The entity stands in a teleporter and is not on its way yet.</summary>
            public bool IsReadToTeleport() => owner.ActiveTeleporters.Count > 0 && !owner.IsTeleporting;

            public bool IsNotTeleporting() => !owner.IsTeleporting;
        }

        /// <summary>The entity's modules.</summary>
        public class EntityModules
        {
            public readonly TeleportModule Teleport;

            public EntityModules(PlayableEntity owner) => Teleport = new TeleportModule(owner);
        }

        /// <summary>Whether the entity is held in place.</summary>
        public class LocationLock
        {
            private readonly PlayableEntity owner;

            public LocationLock(PlayableEntity owner) => this.owner = owner;

            public bool IsLocked => !owner.CanMove;
        }

        private EntityModules modules;
        private LocationLock locationLock;

        /// <summary>Set while the do-not-disturb sign is open: the lever can't be flipped meanwhile.</summary>
        public bool isToggleBlocked;

        public readonly TeleporterDoorQuery targetQuery = new TeleporterDoorQuery();

        public EntityModules mods => modules ??= new EntityModules(this);

        public LocationLock locMan => locationLock ??= new LocationLock(this);
    }
}
