namespace Objects.UI
{
    /// <summary>The room the player is in, as the player's list keeps it: the volume set for it.</summary>
    public class RoomInfoObject
    {
        /// <summary>The room being played.</summary>
        public static RoomInfoObject current = new RoomInfoObject();

        public GlobalVolume volume;
    }
}
