// Stands in for UnityEngine.Microphone: no recording devices on this machine.
namespace UnityEngine
{
    public static class Microphone
    {
        /// <summary>The names of the recording devices (none here).</summary>
        public static string[] devices => new string[0];

        public static bool IsRecording(string deviceName) => false;
    }
}
