// Stand-in for the Unity engine: the screen's size and resolution are settings; there is no display.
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
        public static int width { get; set; } = 1920;

        public static int height { get; set; } = 1080;

        public static bool fullScreen { get; set; } = true;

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
