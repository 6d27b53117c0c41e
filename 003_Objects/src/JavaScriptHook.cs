using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The browser-side download hook: saves a base64 data URI as a file. Off the browser the file is written
/// under Application.persistentDataPath.
/// </summary>
public static class JavaScriptHook {

    public static void downloadBase64(string dataUri, string fileName) {
        var data = dataUri.Substring(dataUri.IndexOf(',') + 1);
        File.WriteAllBytes(Path.Combine(Application.persistentDataPath, fileName), Convert.FromBase64String(data));
    }
}
