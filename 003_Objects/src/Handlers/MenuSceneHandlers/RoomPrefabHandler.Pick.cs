namespace Handlers.MenuSceneHandlers
{
    public partial class RoomPrefabHandler
    {
        // The row's join button picks the row's room (as the row prefab's button is wired).
        private void Awake()
        {
            if (JoinRoomBtn != null && JoinRoomBtn.Button != null) JoinRoomBtn.Button.onClick.AddListener(Pick);
        }

        /// <summary>
        /// The row's room is picked: the find-game browser selects the row (its Join Game joins it), and the menu's
        /// Join Room takes it: its place among the rooms the search found, and its map as the room being joined.
        /// </summary>
        public void Pick()
        {
            MenuSceneHandler.Instance.findGamePanel.SetSelectedRoom(this);
            GameCreator.Instance.CreateHandler.RoomSelected = GameCreator.Instance.RoomsFromSearch.FindIndex(found => found.Name == room.Name);
            GameCreator.JoinGameData.Data["location_index"] = room.map;
        }
    }
}
