using System.IO;

/// <summary>Files and folders on the device.</summary>
public static class FileHandler
{
    /// <summary>Deletes the folder with everything in it; a missing folder is left as is.</summary>
    public static void DeleteDirectory(string path)
    {
        if (Directory.Exists(path))
            Directory.Delete(path, true);
    }
}
