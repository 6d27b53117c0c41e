using Photon.Voice.Unity;
using UnityEngine;

/// <summary>
/// Leaves the voice chat clean between matches: the scene's recorders stop recording and transmitting.
/// </summary>
public class PhotonVoiceCleaner
{
	public static PhotonVoiceCleaner Instance { get; } = new PhotonVoiceCleaner();

	public void ClearRecorders()
	{
		foreach (Recorder recorder in Object.FindObjectsOfType<Recorder>())
		{
			recorder.RecordingEnabled = false;
			recorder.TransmitEnabled = false;
		}
	}
}
