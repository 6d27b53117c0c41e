namespace Prefabs.UI.Task_Panels.Carnival
{
    /// <summary>The carnival's data for the local player, as the server sent it: their tickets.</summary>
    public class CarnivalHandler : Singleton<CarnivalHandler>
    {
        /// <summary>The server's data, read as the player's ticket count.</summary>
        public class ServerData
        {
            public int tickets;

            public override string ToString() => tickets.ToString();
        }

        public ServerData DeserializedServerData { get; } = new ServerData();
    }

    /// <summary>What the carnival panels ask of the server's data.</summary>
    public class CommunicationHandler
    {
        public static readonly CommunicationHandler Instance = new CommunicationHandler();

        public int GetCarnivalPlayerTickets() => CarnivalHandler.HasInstance ? CarnivalHandler.Instance.DeserializedServerData.tickets : 0;
    }
}
