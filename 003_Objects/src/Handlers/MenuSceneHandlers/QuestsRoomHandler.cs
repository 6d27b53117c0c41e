namespace Handlers.MenuSceneHandlers
{
    /// <summary>A row of the quests list: a room row whose buttons keep no saved selection of their own.</summary>
    public class QuestsRoomHandler : RoomPrefabHandler
    {
    }
}
