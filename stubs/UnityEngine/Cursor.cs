// Stand-in for the Unity engine: Cursor, the mouse pointer's visibility, lock and image (kept as state; no window here).
namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public enum CursorMode { Auto, ForceSoftware }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }

        private static Texture2D image;

        /// <summary>The pointer's image (null: the system arrow); kept as state.</summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => image = texture;
    }
}
