using UnityEngine.Audio;

/// <summary>What every sound handler shares: the mixer levels.</summary>
public static class BaseSoundHandler
{
	/// <summary>Sets a mixer group's level, in decibels: the mixer's exposed value named after the group.</summary>
	public static void ChangeMixerVolume(AudioMixerGroup group, float volume)
	{
		group.audioMixer.SetFloat(group.name, volume);
	}
}
