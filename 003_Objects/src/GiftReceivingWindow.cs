/// <summary>
/// The window that shows the player the gifts they received.
/// </summary>
public static class GiftReceivingWindow
{
    public const string ScreenName = "GiftReceivingWindow";

    /// <summary>True when the player received gift rewards they have not seen yet.</summary>
    public static bool CheckIfPlayerReceivedRewards() => !PlayerCache.Instance.GetData(PlayerManagerHelper.ReceivedGiftsCache).IsNullOrEmpty();

    /// <summary>Opens the window on the popup canvas.</summary>
    public static bool CreateAndOpen() => PopupCanvas.Instance.Open(ScreenName);
}
