/// <summary>
/// The game's shared services, reached by name: Logger writes warnings and debug lines to the
/// engine's log.
/// </summary>
public static partial class Services
{
    public static class Logger
    {
        public static void Debug(string message) => UnityEngine.Debug.Log(message);

        public static void Warn(string message) => UnityEngine.Debug.LogWarning(message);
    }
}
