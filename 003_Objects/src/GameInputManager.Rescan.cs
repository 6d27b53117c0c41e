public partial class GameInputManager
{
    /// <summary>Forgets the players' controllers, so each is read from the devices there are now.</summary>
    public void TryReScan() => controllers.Clear();
}
