using Photon.Voice.Unity;
using UnityEngine;

/// <summary>
/// The platform's voice chat: set up once per match on the scene's voice recorder.
/// </summary>
public class NativeVoiceChatController
{
	private static readonly NativeVoiceChatController instance = new NativeVoiceChatController();

	public bool initialized;

	public static NativeVoiceChatController Instance() => instance;

	/// <summary>Sets the voice chat up: the scene's recorder starts recording.</summary>
	public void Initialize()
	{
		Recorder recorder = Object.FindObjectOfType<Recorder>();
		if (recorder != null)
		{
			recorder.RecordingEnabled = true;
		}
		this.initialized = true;
	}
}
