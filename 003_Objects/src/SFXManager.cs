using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the UI panels' sounds by name (the audio manager's clips): over each other, alone
/// (stopping the others), or only when that sound is not already playing.
/// </summary>
public class SFXManager : MonoBehaviour
{
	public enum PlayType
	{
		MULTIPLE,
		SINGLE,
		SINGLE_LIMIT
	}

	public static SFXManager Instance => StaticInstanceHandler<SFXManager>.Instance;

	private readonly List<AudioSource> sources = new List<AudioSource>();

	public void PlayFromUIPanel(string soundName, float volume, PlayType playType = PlayType.MULTIPLE)
	{
		AudioClip clip = AudioManager.HasInstance ? AudioManager.Instance.GetSfx(soundName) : null;
		if (clip == null)
			return;
		if (playType == PlayType.SINGLE_LIMIT && sources.Exists(s => s.isPlaying && s.clip == clip))
			return;
		if (playType == PlayType.SINGLE)
		{
			foreach (AudioSource playing in sources)
				playing.Stop();
		}
		AudioSource source = sources.Find(s => !s.isPlaying);
		if (source == null)
		{
			source = gameObject.AddComponent<AudioSource>();
			source.playOnAwake = false;
			sources.Add(source);
		}
		source.clip = clip;
		source.volume = volume;
		source.Play();
	}
}
