using UnityEngine;

/// <summary>
/// Sound helpers that respect the player's sound switch and a source's clip.
/// </summary>
public static partial class AudioSourceExtensions
{
	/// <summary>Plays the clip once when the sound is on; a missing clip plays nothing.</summary>
	public static void PlayOneShff(this AudioSource source, AudioClip clip, bool soundOn)
	{
		if (soundOn && clip != null)
		{
			source.PlayOneShot(clip);
		}
	}

	/// <summary>Stops the source when it plays the clip.</summary>
	public static void StopAudioSafe(this AudioClip clip, AudioSource source)
	{
		if (source != null && clip != null && source.clip == clip)
		{
			source.Stop();
		}
	}
}
