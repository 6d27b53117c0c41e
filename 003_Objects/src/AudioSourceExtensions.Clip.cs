using UnityEngine;

public static partial class AudioSourceExtensions
{
	/// <summary>Gives the source the clip to play next.</summary>
	public static void SetClip(this AudioSource source, AudioClip clip) => source.clip = clip;
}
