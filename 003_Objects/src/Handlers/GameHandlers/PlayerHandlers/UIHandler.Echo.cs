using Handlers.DownloadHandlers;

namespace Handlers.GameHandlers.PlayerHandlers
{
    public partial class UIHandler
    {
        /// <summary>Whether an ECHO canvas covers the screen.</summary>
        public bool IsViewingECHO => ECHO.HasInstance && ECHO.Instance.IsAnyVisible;
    }
}
