using Handlers.CommonHandlers.UIHandlers;

namespace Handlers.LobbyHandlers
{
    public partial class CollectablesTabHandler
    {
        /// <summary>The goose designs the tab's rewards show.</summary>
        public GooseDesigner gooseDesigner = new GooseDesigner();
    }
}
