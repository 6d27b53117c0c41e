/*
 * Fetches an image over HTTP when no local copy is found, stores its bytes as a hidden file under
 * StoragePath and raises OnDownloadCompleted once it is stored. The flow follows the audio
 * download. CheckAndDownloadFile fills data and then calls CheckHashAndStoreFile, and
 * isDownloading brackets the work. LoadTexture separately turns encoded image bytes into a Sprite,
 * and Unload clears the sprite and Downloaded.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Debug = Utils.Debug;

[Serializable]
public partial class SpriteDownload : Download
{
	public Sprite image;

	public SpriteDownload() : base() { }
	public SpriteDownload(string directory, string fileName, string url, string hash, int maxAttempts) : base(directory, fileName, url, hash, maxAttempts){ }
	public SpriteDownload(string directory, string fileName, string url, string hash, int maxAttempts, Sprite sprite) : base(directory, fileName, url, hash, maxAttempts){ image = sprite; }

    /// <summary>
    /// Any exception from the write propagates to the caller, because nothing in this method
    /// catches it.
    /// </summary>
    public override bool CheckHashAndStoreFile()
    {
		long fileSize = 0;
		bool success = false;

		#region Store File
	
		string newFileLocation = Path.Combine(StoragePath, fileName);

		// Must remove the Hidden FileAttribute from the directory in case the file already exists and is set to hidden.
		if (File.Exists(newFileLocation))
		{
            FileInfo file = new FileInfo(newFileLocation);
			file.Attributes = FileAttributes.Normal;
		}
		
		if (!Directory.Exists(StoragePath))
		   	Directory.CreateDirectory(StoragePath);
		
		File.WriteAllBytes(newFileLocation, data);
		FileInfo fileInfo = new FileInfo(newFileLocation);
		fileSize = fileInfo.Length;
		// The file is hidden only after its size is read, and the next run's overwrite clears this
		// flag first.
		fileInfo.Attributes = FileAttributes.Hidden;
		
		Debug.Log("SpriteDownloader: "+url+" wrote " + fileSize + " bytes to '" + newFileLocation + "'.", Debug.LogTypes.PreviewDownloader);
		Downloaded = true;
		// Success is set before the hash is computed, so the hash result never changes the return
		// value.
		success = true;

		string hash;
        newFileLocation = Path.Combine(StoragePath, fileName); // Create hash off the write location.
		hash = HashToMD5Hex (newFileLocation); // Hash the non-hidden file.

        if (hash != this.hash) {
			Debug.Log("Loaded texture from disk of size: "+fileSize+" bytes", Debug.LogTypes.PreviewDownloader);		
		}

		#endregion
		
		return success;
    }

	/// <summary>
	/// Check if there is a local version, judge to download if not, then proceed to leave this behind.
	/// </summary>
	protected override IEnumerator CheckAndDownloadFile()
	{
		// This is set before the disk check, so the flag is briefly true even when a local copy
		// exists.
		isDownloading = true;
		if (!ExistsOnDiskCheck())
		{
			// The texture handler's data property gives the raw encoded bytes rather than decoded
			// pixels, and those bytes are what gets stored.
			using (UnityWebRequest www = UnityWebRequestTexture.GetTexture(url))
			{
                yield return www.SendWebRequest();
				if (www.result == UnityWebRequest.Result.Success)
				{
					data = www.downloadHandler.data;
					success = true;
					CheckHashAndStoreFile();
					// The event is raised only on a successful request, after the file has been
					// written.
					OnDownloadCompleted();
                }
                else
				{
					if (!www.isDone)
					{
						Debug.LogWarning("NO INTERNET?", Debug.LogTypes.PreviewDownloader);
						// This waits for reachability to return, but does not send the request
						// again.
						yield return new WaitUntil(()=> (Application.internetReachability != NetworkReachability.NotReachable));
					}
				}
            }
		}

		isDownloading = false;
		yield return null;
	}

	/// <summary>
	/// For IMAGES
	/// Load a downloaded image into a Sprite for placement on the image download object.
	/// </summary>
	public Sprite LoadTexture(byte[] bytes, string fileName){

		// LoadImage resizes the texture to the image's real dimensions, so the 8x8 size is
		// replaced.
		Texture2D texture = new Texture2D (8, 8); // Dummy size setting.
		texture.filterMode = FilterMode.Trilinear;
		texture.LoadImage (bytes);

        if (texture == null){
			Debug.LogWarning("Failed to load the image into a texture: "+fileName, Debug.LogTypes.PreviewDownloader);
			return null;
		}

		Rect rec = new Rect(0, 0,texture.width, texture.height);
		// The pivot (0,0) is the bottom-left corner, and at 1 pixel per unit a 256x128 image
		// becomes a sprite 256 by 128 world units.
		Sprite sprite = Sprite.Create (texture, rec, new Vector2(0,0), 1);
		return sprite;
		
	}

    public void SetSprite(Sprite sprite, bool isDownloaded) { image = sprite; }

    /// <summary>
    /// Clear texture and associated variables.
    /// </summary>
    public override void Unload(){
        // The stored file is left on disk.
        image = null;
        Downloaded = false;
	}
}
