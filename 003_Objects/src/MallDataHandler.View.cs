using Managers.GameManagers;

public partial class MallDataHandler
{
    /// <summary>The mall level the handler's data belongs to.</summary>
    public int Level { get; private set; }

    /// <summary>The player left the room: no room's data is shown.</summary>
    public void ResetView() => currentRoomHandler = null;

    /// <summary>Discards the data (it belonged to another level); the handler now belongs to the room's level.</summary>
    public void CleanUp()
    {
        mallPackage = new MallPackage();
        currentRoomHandler = null;
        Level = GameManager.Instance != null ? GameManager.Instance.RoomInfo.CurrentLevel : 0;
    }
}
