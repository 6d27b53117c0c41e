namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The game canvas's pane handler.</summary>
        public Handlers.GameHandlers.CanvasHandler canvasHandler => Handlers.GameHandlers.CanvasHandler.Instance;
    }
}
