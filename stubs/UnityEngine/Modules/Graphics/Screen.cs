// Stand-in for the Unity engine: the screen's size and resolution are settings (ENGINE_SCREEN_WIDTH and
// ENGINE_SCREEN_HEIGHT, default 1920 x 1080); there is no display.
namespace UnityEngine
{
    public struct RefreshRate
    {
        public uint numerator;
        public uint denominator;

        public double value => denominator == 0 ? 0.0 : (double)numerator / denominator;
    }

    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }

        public RefreshRate refreshRateRatio { get; set; }

        public override string ToString() { return width + " x " + height + " @ " + refreshRateRatio.value + "Hz"; }
    }

    public static class Screen
    {
        public static int width { get; set; } = Setting("ENGINE_SCREEN_WIDTH", 1920);

        public static int height { get; set; } = Setting("ENGINE_SCREEN_HEIGHT", 1080);

        static int Setting(string name, int fallback)
        {
            return int.TryParse(System.Environment.GetEnvironmentVariable(name), out int v) && v > 0 ? v : fallback;
        }

        public static bool fullScreen { get; set; } = true;

        // No notch or rounded corners here: the whole screen is safe.
        public static Rect safeArea => new Rect(0f, 0f, width, height);

        public static RefreshRate refreshRate { get; set; } = new RefreshRate { numerator = 60, denominator = 1 };

        public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRateRatio = refreshRate };

        // The one display mode this machine offers is the configured size.
        public static Resolution[] resolutions => new[] { currentResolution };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }
}
