// Stand-in for the Unity engine's scene render settings: fog and ambient light kept as plain state; nothing is rendered.
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static float fogDensity { get; set; } = 0.01f;
        public static Color ambientLight { get; set; } = Color.gray;
    }
}
