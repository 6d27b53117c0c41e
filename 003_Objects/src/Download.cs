/*
 * Abstract base for one file download, with all request settings packed into a nested
 * DownloadDetails object. Read-only properties expose that object's directory, file name, URL and
 * remote hash, and fall back to null or a default path when no details are set. Helpers check
 * whether the file already sits under the storage path and compute the MD5 hex digest of a file on
 * disk. Public fields record the outcome: the downloaded and cached flags, the fetched bytes and
 * any request error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


using UnityEngine.Networking;


[System.Serializable]
public abstract class Download
{
    public bool downloaded;
    public bool wasCached;

    [System.Serializable]
    public class DownloadDetails
    {
        /// <summary>
        /// localHash stays null unless the custom-hash constructor sets it.
        /// </summary>
        public string directory, fileName, url, localHash, remoteHash;
        public int maxAttempts;
        /// <summary>
        /// The field default is true, but both constructors assign it from their own optional
        /// argument, which also defaults to true.
        /// </summary>
        public bool storeFile = true;

        /// <summary>
        /// All values are copied as given, with no null or range checks; maxAttempts is stored as
        /// passed, even zero or negative.
        /// </summary>
        public DownloadDetails(string _directory, string _fileName, string _url, string _remoteHash, int _maxAttempts, bool _storeFile = true)
        {
            directory = _directory; fileName = _fileName; url = _url; remoteHash = _remoteHash; maxAttempts = _maxAttempts; storeFile = _storeFile;
        }

        // Custom DownloadDetails for use when using a custom hashing function.
        public DownloadDetails(string _directory, string _fileName, string _url, string _localHash, string _remoteHash, int _maxAttempts, bool _storeFile = true)
            : this(_directory, _fileName, _url, _remoteHash, _maxAttempts, _storeFile)
        {
            // Set after the chained constructor has filled the other fields, so localHash is the
            // only value this overload adds.
            localHash = _localHash;
        }
    }


    /// <summary>
    /// Still serialized, but hidden from the Unity inspector; null means no error has been
    /// recorded.
    /// </summary>
    [HideInInspector]
    public Objects.RequestState downloadError = null;
    [HideInInspector]
    public Download.DownloadDetails downloadDetails;


    /// <summary>The downloaded bytes, before they are stored.</summary>
    public byte[] data;
    /// <summary>
    /// Protected, so only subclasses read or change these flags.
    /// </summary>
    protected bool success, isDownloading;

    /// <summary>
    /// Leaves downloadDetails null, so fileName, url and hash read null and StoragePath falls back
    /// to Application.persistentDataPath.
    /// </summary>
    protected Download() { }

    public Download(string directory, string fileName, string url, string remoteHash, int maxAttempts, bool storeFile = true)
    {
        downloadDetails = new DownloadDetails(directory, fileName, url, remoteHash, maxAttempts, storeFile);
    }


    // Custom Download for use when using a custom hashing function.
    public Download(string directory, string fileName, string url, string localHash, string remoteHash, int maxAttempts, bool storeFile = true)
    {
        downloadDetails = new DownloadDetails(directory, fileName, url, localHash, remoteHash, maxAttempts, storeFile);
    }

    /// <summary>
    /// Wraps the public downloaded field, so writes through either one change the same value.
    /// </summary>
    public bool Downloaded { get { return downloaded; } set { downloaded = value; } }
    /// <summary>
    /// The null-conditional and null-coalescing operators give persistentDataPath when either
    /// downloadDetails or its directory is null.
    /// </summary>
    protected string StoragePath { get { return downloadDetails?.directory ?? Application.persistentDataPath; } }
    protected string fileName { get { return downloadDetails?.fileName; } }
    protected string url { get { return downloadDetails?.url; } }
    protected string hash { get { return downloadDetails?.remoteHash; } }

    /// <summary>Whether the file is already stored under StoragePath.</summary>
    protected bool ExistsOnDiskCheck()
    {
        // The null check runs first, so Path.Combine never receives a null file name. That also
        // covers a null downloadDetails, where the check returns false.
        return fileName != null && System.IO.File.Exists(System.IO.Path.Combine(StoragePath, fileName));
    }

    /// <summary>The lowercase hex MD5 of the file at path, or null when there is no such file.</summary>
    protected static string HashToMD5Hex(string path)
    {
        // A missing file yields null rather than an exception, so a null result means the file is
        // absent, not that its hash is empty.
        if (!System.IO.File.Exists(path)) return null;
        // The whole file is read into memory and hashed. BitConverter gives uppercase pairs joined
        // by dashes, for example bytes 0x0A,0xFF become "0A-FF", then "0aff" once the dashes are
        // removed and the text is lowercased, so a full digest is 32 characters. The using block
        // disposes the MD5 instance.
        using (var md5 = System.Security.Cryptography.MD5.Create())
            return BitConverter.ToString(md5.ComputeHash(System.IO.File.ReadAllBytes(path))).Replace("-", "").ToLowerInvariant();
    }

    #region Public Functions
    #region Refresh Download

    public void RefreshDownload(Action completed)
    {
    }

    public IEnumerator RefreshDownloadAsync(Action completed)
    {
        return null;
    }

    #endregion
    public IEnumerator DownloadFile(Action downloadCompleted = null, Action<Objects.RequestState> downloadFailed = null)
    {
        return null;
    }
    #endregion

    public virtual bool CheckHashAndStoreFile()
    {
        return false;
    }

    #region Protected Functions

    protected virtual IEnumerator CheckAndDownloadFile()
    {
        return null;
    }

    public virtual IEnumerator LoadFromBackup()
    {
        return null;
    }
    #endregion


    public virtual void Unload()
    {
    }
}
