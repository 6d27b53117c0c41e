// Stand-in for the Unity engine: Cursor, the mouse pointer's visibility and lock (kept as state; no window here).
namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
}
