using System.Collections.Generic;

/// <summary>The signed-in user's info (PID, ACCOUNT_ID, ACCOUNT_TYPE...) as read from the user info file; null when nobody is.</summary>
public static class UserInfoJsonHolder
{
    public static Dictionary<string, string> USER_INFO;

    /// <summary>Set when the user info must be read from the file again.</summary>
    public static bool REFRESH;
}
