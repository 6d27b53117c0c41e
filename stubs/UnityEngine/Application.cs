// Stand-in for the Unity engine: Application, facts and settings of the running program. Settings come from
// environment variables: ENGINE_APP_VERSION, ENGINE_COMPANY_NAME, ENGINE_PRODUCT_NAME, ENGINE_PERSISTENT_DATA_PATH,
// ENGINE_DATA_PATH, ENGINE_SYSTEM_LANGUAGE.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string v && v.Length > 0 ? v : fallback;

        public static string version => Setting("ENGINE_APP_VERSION", "1.0");
        static string companyName => Setting("ENGINE_COMPANY_NAME", "DefaultCompany");
        public static string productName => Setting("ENGINE_PRODUCT_NAME", "Game");
        public static string identifier => "com." + companyName + "." + productName;
        /// <summary>The system's language, as the setting ENGINE_SYSTEM_LANGUAGE names it (English by default).</summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(Setting("ENGINE_SYSTEM_LANGUAGE", "English"), out SystemLanguage language) ? language : SystemLanguage.Unknown;
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static bool isFocused { get; internal set; } = true;
        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;
        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability =>
            System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;

        /// <summary>A writable folder of this machine for saved data (under the user's local application data).</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unity's player on Windows keeps this folder under LocalLow, not under the local
                // application data folder used here, so saved data lands in a different place than
                // a Unity build's.
                string path = Setting("ENGINE_PERSISTENT_DATA_PATH",
                    Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), companyName, productName));
                Directory.CreateDirectory(path);
                return path;
            }
        }
        public static string dataPath => Setting("ENGINE_DATA_PATH", Path.Combine(AppContext.BaseDirectory, "Data"));
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            logMessageReceived?.Invoke(condition, stackTrace, type);
        }

        /// <summary>Asks the player loop to stop after the current frame.</summary>
        public static void Quit() => EngineLoop.QuitRequested = true;
        /// <summary>
        /// The exit code is dropped here, while Unity's player ends the process with it.
        /// </summary>
        public static void Quit(int exitCode) => Quit();

        internal static void RaiseQuit(MonoBehaviour[] behaviours)
        {
            foreach (var mb in behaviours)
                if (!mb.destroyed) EngineLoop.Send(mb, "OnApplicationQuit");
            try { quitting?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>There is no browser here: the URL is written to the log.</summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        LinuxEditor = 16, WebGLPlayer = 17, PS4 = 25, XboxOne = 27, tvOS = 31, Switch = 32, GameCoreXboxSeries = 36,
        GameCoreXboxOne = 37, PS5 = 38
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese,
        Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian,
        Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18
    }
}
