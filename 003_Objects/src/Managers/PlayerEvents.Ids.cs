namespace Managers
{
    public static partial class PlayerEvents
    {
        /// <summary>
        /// The id of the event (within the players' events) telling whether every player is off
        /// the floors, and whether all share the local player's floor.
        /// </summary>
        public const int ALL_SIBLINGS_AREA = 1;
    }
}
