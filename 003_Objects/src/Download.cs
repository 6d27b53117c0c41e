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
        /// remoteHash is the expected value; localHash holds the result of a custom hashing
        /// function when the caller supplies one.
        /// </summary>
        public string directory, fileName, url, localHash, remoteHash;
        /// <summary>
        /// Limits how many tries a single file gets before it counts as failed.
        /// </summary>
        public int maxAttempts;
        /// <summary>
        /// Defaults to true, so files are kept on disk unless a caller opts out.
        /// </summary>
        public bool storeFile = true;

        public DownloadDetails(string _directory, string _fileName, string _url, string _remoteHash, int _maxAttempts, bool _storeFile = true)
        {
        }

        // Custom DownloadDetails for use when using a custom hashing function.
        public DownloadDetails(string _directory, string _fileName, string _url, string _localHash, string _remoteHash, int _maxAttempts, bool _storeFile = true)
        {
        }
    }


    /// <summary>
    /// Hidden in the Inspector but still serialized; it holds the last failure state.
    /// </summary>
    [HideInInspector]
    public Objects.RequestState downloadError = null;
    [HideInInspector]
    public Download.DownloadDetails downloadDetails;


    public Download(string directory, string fileName, string url, string remoteHash, int maxAttempts, bool storeFile = true)
    {
    }


    // Custom Download for use when using a custom hashing function.
    public Download(string directory, string fileName, string url, string localHash, string remoteHash, int maxAttempts, bool storeFile = true)
    {
    }

    #region Public Functions
    #region Refresh Download

    /// <summary>
    /// Callback form; RefreshDownloadAsync is the coroutine form of the same refresh.
    /// </summary>
    public void RefreshDownload(Action completed)
    {
    }

    public IEnumerator RefreshDownloadAsync(Action completed)
    {
        return null;
    }

    #endregion
    /// <summary>
    /// Both callbacks are optional; a failure is reported through downloadFailed with its
    /// RequestState.
    /// </summary>
    public IEnumerator DownloadFile(Action downloadCompleted = null, Action<Objects.RequestState> downloadFailed = null)
    {
        return null;
    }
    #endregion

    /// <summary>
    /// Virtual so subclasses can change how a file is checked and saved.
    /// </summary>
    public virtual bool CheckHashAndStoreFile()
    {
        return false;
    }

    #region Protected Functions

    protected virtual IEnumerator CheckAndDownloadFile()
    {
        return null;
    }

    /// <summary>
    /// Public and virtual so subclasses can define their own fallback source.
    /// </summary>
    public virtual IEnumerator LoadFromBackup()
    {
        return null;
    }
    #endregion


    public virtual void Unload()
    {
    }
}
