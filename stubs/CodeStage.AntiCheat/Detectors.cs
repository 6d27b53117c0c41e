// Stand-in for CodeStage Anti-Cheat Toolkit's detectors: they start and never report.
using System;

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        public static void StartDetection(Action callback) { }
    }

    public static class InjectionDetector
    {
        public static void StartDetection(Action<string> callback) { }
    }

    public static class SpeedHackDetector
    {
        public static void StartDetection(Action callback) { }
    }

    public static class WallHackDetector
    {
        public static void StartDetection(Action callback) { }
    }
}
