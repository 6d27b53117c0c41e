// Stand-in for the Unity engine: the mouse cursor's visibility and lock state as settings; there is no display.
namespace UnityEngine
{
    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        public static CursorLockMode lockState { get; set; }
    }
}
