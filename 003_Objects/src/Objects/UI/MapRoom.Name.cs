namespace Objects.UI
{
    public partial class MapRoom
    {
        /// <summary>The room's name (its enum name).</summary>
        public string RoomName => roomEnum;
    }
}
