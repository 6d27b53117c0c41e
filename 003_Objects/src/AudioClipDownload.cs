/*
 * Fetches an audio clip over HTTP when no local copy is found, writes the raw bytes under
 * StoragePath, checks them against an expected MD5 hex hash and keeps the decoded clip.
 * CheckAndDownloadFile is the coroutine entry point. It runs LoadAudioClip, which fills the
 * inherited data buffer and only then calls CheckHashAndStoreFile, so data must be set before that
 * call. The base-class flags isDownloading and Downloaded report progress, and Unload clears the
 * clip and Downloaded.
 */
using System.IO;
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.Networking;
using Debug = Utils.Debug;

/// <summary>
/// An audio clip to download and get ready to play.
/// </summary>
[Serializable]
public class AudioClipDownload : Download
{
	public AudioClip clip;
	public AudioClipDownload() : base() { }
	public AudioClipDownload(string directory, string fileName, string url, string hash, int maxAttempts) : base(directory, fileName, url, hash, maxAttempts){}
	public AudioClipDownload(string directory, string fileName, string url, string hash, int maxAttempts, AudioClip audioClip) : base(directory, fileName, url, hash, maxAttempts){ clip = audioClip; }

    #region Miscellanous
    /// <summary>
    /// Writes data to StoragePath/fileName, hides the file, sets Downloaded, and returns true only
    /// when the MD5 of the file on disk equals the expected hash.
    /// </summary>
    public override bool CheckHashAndStoreFile()
	{
		
		long fileSize = 0;
		bool success = false;
		
		#region Store File
		
		Debug.Log("Write audio to disk", Debug.LogTypes.AudioManager);
		
		string newFileLocation = Path.Combine(StoragePath, fileName);
		Debug.Log("FILE LOCATION:" + newFileLocation, Debug.LogTypes.Package);
		
		// Already exists
		Debug.Log("AudioClipDownload doesfile exist: " + File.Exists(newFileLocation), Debug.LogTypes.Package);
		
		// Must remove the Hidden FileAttribute from the directory in case the file already exists and is set to hidden.
		if (File.Exists(newFileLocation)){
            Debug.Log("AudioClipDownload remove read only ", Debug.LogTypes.Package);
			FileInfo file = new FileInfo(newFileLocation);
			// Setting Normal clears Hidden and any ReadOnly flag, so WriteAllBytes can overwrite a
			// file left hidden by an earlier run.
			file.Attributes = FileAttributes.Normal;
		}
		
		if (!Directory.Exists(StoragePath)){
			Debug.Log("AudioClipDownload file needs to write to disk", Debug.LogTypes.Package);
			Directory.CreateDirectory(StoragePath);
		}
		
		try{
			Debug.Log("AudioClipDownload try to write file", Debug.LogTypes.Package);
			File.WriteAllBytes(newFileLocation, data);		
		}catch{
			Debug.LogWarning("write fail", Debug.LogTypes.Download);
		}
		
		Debug.Log("AudioClipDownload load FileInfo", Debug.LogTypes.Package);
		FileInfo fileInfo = new FileInfo(newFileLocation);
		Debug.Log("AudioClipDownload fileSize", Debug.LogTypes.Package);
		fileSize = fileInfo.Length;
	
		Debug.Log("AudioClipDownload "+url+" wrote " + fileSize + " bytes to '" + newFileLocation + "'.", Debug.LogTypes.AudioManager);
		
		fileInfo.Attributes = FileAttributes.Hidden;
		
		// This is set before the hash check, so Downloaded is true even when the method returns
		// false.
		Downloaded = true;
		
		string hash;


        newFileLocation = Path.Combine(StoragePath, fileName); // Create hash off the write location.
		
		Debug.Log("AudioClipDownload hashing: "+newFileLocation,Debug.LogTypes.AudioManager);
		hash = HashToMD5Hex (newFileLocation); // Hash the non-hidden file.
		Debug.Log("AudioClipDownload hashed: " + hash, Debug.LogTypes.Download);
        // The string comparison is ordinal and case-sensitive, so the expected hash must use the
        // same letter case that HashToMD5Hex produces.
        if (hash != this.hash)
        {
            Debug.LogWarning("AudioClipDownload hash fail", Debug.LogTypes.Download);
        }
        else{
			Debug.Log("AudioClipDownload output here",Debug.LogTypes.AudioManager);
			Debug.Log("Loaded clip from disk of size: "+fileSize+" bytes", Debug.LogTypes.AudioManager);		
			success = true;
		}
		
		#endregion
		
		return success;
    }
    #endregion

    #region Async
    /// <summary>
    /// Check if there is a local version, judge to download if not, then proceed to leave this behind.
    /// </summary>
    protected override IEnumerator CheckAndDownloadFile()
	{
		// When a local copy is reported, no request is made and clip is not loaded by this
		// coroutine.
		if (!ExistsOnDiskCheck())
        {
			isDownloading = true;
			// Yielding the nested coroutine suspends this one until the request, the file write
			// and the hash check have finished.
			yield return LoadAudioClip(url);
        }
		else
			Debug.LogWarning("AudioClipDownload skipping because exists", Debug.LogTypes.AudioManager);

        isDownloading = false;
		yield return null;
	}
    #endregion


    #region level load
    private IEnumerator LoadAudioClip(string location)
	{
        // The handler decodes the response as WAV. It is given url while the request uses
        // location, and the two are the same when called from CheckAndDownloadFile.
        using (var www = new UnityWebRequest(location, UnityWebRequest.kHttpVerbGET, new DownloadHandlerAudioClip(url, AudioType.WAV), null))
        {

            yield return www.SendWebRequest();

            
            if (www.result == UnityWebRequest.Result.Success)
			{
				Debug.Log("AudioClipDownload www OK", Debug.LogTypes.AudioManager);
				// The undecoded response bytes are kept so that the file written to disk is
				// exactly what was received.
				data = www.downloadHandler.data; // Grab the pure binary data from our www class.
				success = true;
				CheckHashAndStoreFile();
			}
			else
			{
				Debug.Log("AudioClipDownload www NO", Debug.LogTypes.AudioManager);
				if (!www.isDone)
				{
					Debug.LogWarning("NO INTERNET", Debug.LogTypes.Image);
					// This waits for reachability to return, but the request is not sent again.
					yield return new WaitUntil(() => (Application.internetReachability != NetworkReachability.NotReachable));
				}

			}
			// GetContent is only reached for a finished request, so an unfinished one leaves clip
			// null and triggers the error below.
			clip = www.isDone ? DownloadHandlerAudioClip.GetContent(www) : null;
			if (clip == null)
			    Debug.LogError("AudioClipDownload "+location+" Fail!\nwww.GetAudioClip returned null!");
		}
    }
    #endregion

    /// <summary>
    /// Once the clip has been loaded with any necessary adjustments it can be stored as an object.
    /// </summary>
    public void SetClip(AudioClip audioClip, bool isDownloaded)
    {
        clip = audioClip;
    }

	/// <summary>
	/// Clear the audio clip and associated variables.
	/// </summary>
	public override void Unload()
    {
		// Only in-memory state is cleared, and the hidden file stays on disk.
		clip = null;
		Downloaded = false;
	}
}
