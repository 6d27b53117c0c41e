using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// A map's download: where its file lies (under the persistent data's "maps" folder, one file a
/// version), whether it is there, of another version or broken, and its download, telling the
/// progress and the end.
/// </summary>
public class MapDownloadHandler
{
	public Action<float> progressUpdateDelegate;

	public Action downloadCompleteDelegate;

	private readonly string persistentID;
	private readonly int version;

	private MapDownloadHandler(string persistentID, int version)
	{
		this.persistentID = persistentID;
		this.version = version;
	}

	public static MapDownloadHandler Create(string persistentID, int version) => new MapDownloadHandler(persistentID, version);

	private static string Folder => Path.Combine(Application.persistentDataPath, "maps");

	private static string FileOf(string persistentID, int version) => Path.Combine(Folder, persistentID + "_" + version);

	public bool IsDownloaded => File.Exists(FileOf(persistentID, version));

	/// <summary>Whether a file of another version of the map is there.</summary>
	public bool VersionMismatch =>
		!IsDownloaded && Directory.Exists(Folder) && Directory.GetFiles(Folder, persistentID + "_*").Length > 0;

	/// <summary>Whether the map's file is there but empty.</summary>
	public bool IsBroken => IsDownloaded && new FileInfo(FileOf(persistentID, version)).Length == 0;

	/// <summary>Whether the map needs the player's attention: not there, of another version, or broken.</summary>
	public bool IsDirty => !IsDownloaded || VersionMismatch || IsBroken;

	/// <summary>Downloads the map's version from the path into its file, telling the progress, then the end.</summary>
	public IEnumerator Download(string remotePath, string id, int mapVersion)
	{
		if (string.IsNullOrEmpty(remotePath))
		{
			progressUpdateDelegate?.Invoke(-1f);
			yield break;
		}
		UnityWebRequest request = UnityWebRequest.Get(remotePath.TrimEnd('/') + "/" + id + "_" + mapVersion);
		UnityWebRequestAsyncOperation operation = request.SendWebRequest();
		while (!operation.isDone)
		{
			progressUpdateDelegate?.Invoke(operation.progress);
			yield return null;
		}
		if (request.result != UnityWebRequest.Result.Success)
		{
			progressUpdateDelegate?.Invoke(-1f);
			yield break;
		}
		Directory.CreateDirectory(Folder);
		File.WriteAllBytes(FileOf(id, mapVersion), request.downloadHandler.data);
		progressUpdateDelegate?.Invoke(1f);
		downloadCompleteDelegate?.Invoke();
	}
}
