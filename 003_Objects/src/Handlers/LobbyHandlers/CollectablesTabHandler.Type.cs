namespace Handlers.LobbyHandlers
{
    public partial class CollectablesTabHandler
    {
        /// <summary>The category of rewards the tab lists: its id.</summary>
        public string GetTabType() => id;
    }
}
