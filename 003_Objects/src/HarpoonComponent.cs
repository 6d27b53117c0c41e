using Objects.Enums;
using UnityEngine;

/// <summary>The game's core component: the object of the game manager, and the game's debug messages.</summary>
public class HarpoonComponent : Singleton<HarpoonComponent>
{
    /// <summary>The game manager's object.</summary>
    public GameObject GameManager => Managers.GameManagers.GameManager.Instance.gameObject;

    /// <summary>Logs the message at its level, with its error and where it came from.</summary>
    public void DebugMessage(LogType _logType, ErrorCode _errorCode, string _source, string _message) =>
        Debug.unityLogger.Log(_logType, $"[{_errorCode}] {_source}: {_message}");
}
