namespace Objects.UI
{
    public partial class RoomAdvancedInfo
    {
        /// <summary>What the room list knows of the room beyond its shown texts.</summary>
        public RoomListData roomData = new RoomListData();
    }

    /// <summary>A listed room's data: the Photon region it is hosted in.</summary>
    [System.Serializable]
    public class RoomListData
    {
        public string RoomRegion;
    }
}
