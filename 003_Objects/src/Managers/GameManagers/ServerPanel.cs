namespace Managers.GameManagers
{
    /// <summary>The server room's panel, which the player interacts with like any interactable.</summary>
    public class ServerPanel : APIs.DragAndDrop.Interactable
    {
    }
}
