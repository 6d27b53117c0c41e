namespace Managers.GameManagers
{
    public partial class GameManager
    {
        /// <summary>The scene's camera handler.</summary>
        public global::CameraHandler CameraHandler => global::CameraHandler.Instance;
    }
}
