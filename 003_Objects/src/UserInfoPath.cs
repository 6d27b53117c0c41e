using System.IO;
using UnityEngine;

/// <summary>Where the signed-in user's info file lives.</summary>
public static class UserInfoPath
{
    public static string USER_INFO => Path.Combine(Application.persistentDataPath, "userinfo.json");
}
