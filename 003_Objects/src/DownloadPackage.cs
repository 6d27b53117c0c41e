/*
 * Groups Download objects under a package name, with a flag that says whether a failure should
 * raise an error. Members return the downloads as a list, as a count, or split into Batch objects
 * of at most a given size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[Serializable]
public partial class DownloadPackage
{
    /// <summary>
    /// Private list; callers reach it through the getters and the add methods.
    /// </summary>
    List<Download> downloads;
    private string packageName;
    /// <summary>
    /// Set at construction from the throwError argument and read back through ThrowIfError.
    /// </summary>
    private bool throwErrorIfFailed;

    public DownloadPackage(string name, bool throwError)
    {
    }

    // Returns all downloads that are not yet downloaded
    public List<Download> GetNeededDownloads()
    {
        return null;
    }

    /// <summary>
    /// maxPerBatch is the upper size of each Batch in the returned list.
    /// </summary>
    public List<Batch> GetBatches(int maxPerBatch)
    {
        return null;
    }

    public string GetPackageName()
    {
        return null;
    }
    public void AddDownload(Download d)
    {
    }

    public void AddDownloads(List<Download> d)
    {
    }

    public List<Download> GetDownloads()
    {
        return null;
    }

    public int GetDownloadCount()
    {
        return 0;
    }

    public bool ThrowIfError()
    {
        return false;
    }
}
