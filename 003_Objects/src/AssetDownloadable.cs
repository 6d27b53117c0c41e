/*
 * Abstract base for a downloadable asset that keeps a file name and a hash, and requires each
 * subclass to report whether it is downloaded.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[Serializable]
public abstract class AssetDownloadable
{
    protected string fileName;
    protected string hash;

    public AssetDownloadable(string _fileName, string _hash)
    {
    }

    public abstract bool IsDownloaded();
}
