/*
 * Static helpers for checking whether a directory or file exists, creating directories and working
 * with hashes. The class also holds a process-wide EnableLogs switch that is off unless a caller
 * sets it.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class DownloadUtilHandler
{

    /// <summary>
    /// Static, so one value applies to every caller; it starts false.
    /// </summary>
    public static bool EnableLogs = false;

    public static bool DirectoryExists(string location)
    {
        return false;
    }

    // Function creates directory with location and directoryName
    public static DirectoryInfo CreateDirectory(string location, string directoryName)
    {
        return null;
    }

    // Function creates directory at dirLocation
    public static DirectoryInfo CreateDirectory(string dirLocation)
    {
        return null;
    }

    public static bool FileExists(string location)
    {
        return false;
    }

    /// <summary>
    /// Compares raw bytes against a hash string, while the overload below compares two hash strings
    /// directly.
    /// </summary>
    public static bool CompareHash(byte[] bytes, string hash)
    {
        return false;
    }

    public static bool CompareHash(string hash1, string hash2)
    {
        return false;
    }
    /// <summary>
    /// Produces a hash string from raw bytes.
    /// </summary>
    public static string GetHash(byte[] bytes)
    {
        return null;
    }


}
