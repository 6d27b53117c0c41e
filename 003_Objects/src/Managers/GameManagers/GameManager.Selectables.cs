namespace Managers.GameManagers
{
    /// <summary>The game's selectable objects: whether they are being switched off (a panel closing).</summary>
    public class SelectableObjHandler
    {
        /// <summary>Set while the selectable objects are being switched off; selections are ignored meanwhile.</summary>
        public bool disabling;
    }

    public partial class GameManager
    {
        /// <summary>The game's selectable objects.</summary>
        public SelectableObjHandler SelectableObjHandler { get; } = new SelectableObjHandler();
    }
}
