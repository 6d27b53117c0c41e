using UnityEngine;

public partial class GenericSoundBank
{
	public partial class Sound
	{
		/// <summary>Seconds a looping sound takes to fade in when it starts.</summary>
		public float fadeOutIntroDuration;

		/// <summary>The pitch the sound plays at before its random offset: the middle of its pitch range (1 without one).</summary>
		public float pitchBaseOffset => pitch != null && pitch.max > 0f ? (pitch.min + pitch.max) / 2f : 1f;

		/// <summary>How far the pitch strays from the base per unit of offset: half the pitch range's width.</summary>
		public float pitchOffsetRatio => pitch != null ? (pitch.max - pitch.min) / 2f : 0f;

		/// <summary>The random offset's bounds (-1 to 1), so the pitch stays within its range.</summary>
		public float pitchOffsetRange => 1f;

		/// <summary>
		/// A new audio source on the object, set to play the clip at the sound's volume after its
		/// delay; it goes once the clip has played.
		/// </summary>
		public AudioSource AssignAudioSource(AudioClip clip, GameObject owner)
		{
			AudioSource source = owner.AddComponent<AudioSource>();
			source.playOnAwake = false;
			source.clip = clip;
			source.volume = volume;
			source.pitch = pitchBaseOffset;
			if (delay > 0f)
				source.PlayDelayed(delay);
			Object.Destroy(source, delay + (clip != null ? clip.length : 0f) + 0.1f);
			return source;
		}
	}
}
