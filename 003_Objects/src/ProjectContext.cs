using UnityEngine;

/// <summary>
/// The project's shared services; the logger the game's pieces write their failures to.
/// </summary>
public static class ProjectContext
{
    private static readonly ProjectLogger logger = new ProjectLogger();

    public static ProjectLogger GetLogger() => logger;
}

/// <summary>Writes to the engine's log, with or without the stack trace.</summary>
public class ProjectLogger
{
    public void Log(string _message) => Debug.Log(_message);

    public void LogError(string _message, LogOption _option = LogOption.None) =>
        Debug.LogFormat(LogType.Error, _option, null, "{0}", _message);
}
