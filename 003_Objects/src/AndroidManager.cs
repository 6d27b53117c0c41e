using System.IO;
using UnityEngine;

/// <summary>
/// Android housekeeping.
/// </summary>
public static class AndroidManager
{
    /// <summary>Deletes the update packages (.apk) left in the data folder.</summary>
    public static void CleanOldAPK()
    {
        if (!Directory.Exists(Application.persistentDataPath))
            return;
        foreach (var apk in Directory.GetFiles(Application.persistentDataPath, "*.apk"))
            File.Delete(apk);
    }
}
