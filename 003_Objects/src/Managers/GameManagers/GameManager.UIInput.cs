namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The UI's input actions.</summary>
        public UIInputManager UIInputManager { get; } = new UIInputManager();
    }
}
