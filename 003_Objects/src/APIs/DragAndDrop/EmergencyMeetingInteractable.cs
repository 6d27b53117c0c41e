namespace APIs.DragAndDrop
{
    /// <summary>
    /// The red emergency button: clicking it (or dropping a card on it) calls a meeting.
    /// </summary>
    public class EmergencyMeetingInteractable : Interactable
    {
    }
}
