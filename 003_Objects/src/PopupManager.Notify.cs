public partial class PopupManager
{
    /// <summary>Tells the player something, on a popup with one OK button.</summary>
    public void Notify(string message) => ShowActionPopup(string.Empty, "OK", string.Empty, string.Empty, message, null, null, null);
}
