using System.Collections.Generic;

/// <summary>
/// The session SDK: the state of the session being played.
/// </summary>
public static class algoSymbiosisSDK
{
    /// <summary>
    /// The session's manager: the gameplay areas the session plays.
    /// </summary>
    public class SessionManager
    {
        public List<AreaInfos> GameplayAreas = new List<AreaInfos>();
    }

    public static class SessionState
    {
        public static SessionManager sm = new SessionManager();
    }
}
