/// <summary>The commands the local player asks the lobby to run.</summary>
public static class LobbyCommands
{
    /// <summary>Opens the chest of the panel (Success: the player opened it).</summary>
    public class OpenChest
    {
        public bool Success;
    }
}
