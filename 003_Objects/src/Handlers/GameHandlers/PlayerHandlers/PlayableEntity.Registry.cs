namespace Handlers.GameHandlers.PlayerHandlers
{
    public abstract partial class PlayableEntity
    {
        /// <summary>The room the entity stands in, as the room services key it.</summary>
        public string GetRoomID() => currentRoom;

        /// <summary>Takes the entity (and its reference) off the list of playable entities, if it is the one listed under its id.</summary>
        public void UnregisterPlayer()
        {
            if (UserID != null && PlayableEntities.TryGetValue(UserID, out var listed) && listed == this)
            {
                PlayableEntities.Remove(UserID);
                EntityReferences.Remove(UserID);
            }
        }
    }
}
