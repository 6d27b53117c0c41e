using UnityEngine;

/// <summary>
/// Plays sounds at a place in the world, fading with the listener's distance (the main camera's) as the
/// sound's options say: silent past its range.
/// </summary>
public class BetterSoundsManager
{
	public struct BetterSoundOptions
	{
		public SoundFalloffType falloff;

		public float range;

		/// <summary>Where the sound's fading is measured from (the sound's own place when not given).</summary>
		public Vector3? origin;

		public BetterSoundOptions(SoundFalloffType _falloff, float _range)
		{
			this.falloff = _falloff;
			this.range = _range;
			this.origin = null;
		}

		public BetterSoundOptions(SoundFalloffType _falloff, float _range, Vector3 _origin) : this(_falloff, _range)
		{
			this.origin = _origin;
		}
	}

	public static BetterSoundsManager Instance { get; } = new BetterSoundsManager();

	public void PlayBetterSound(AudioClip clip, Vector3 position, float volume, BetterSoundOptions options)
	{
		if (clip == null)
		{
			return;
		}
		Camera listener = Camera.main;
		float distance = listener != null ? Vector2.Distance(listener.transform.position, options.origin ?? position) : 0f;
		float near = options.range > 0f ? Mathf.Clamp01(1f - distance / options.range) : 1f;
		float fade = options.falloff switch
		{
			SoundFalloffType.HEAVY => near * near,
			SoundFalloffType.GRAVITY => Mathf.Sqrt(near),
			_ => near
		};
		if (fade > 0f)
		{
			AudioSource.PlayClipAtPoint(clip, position, volume * fade);
		}
	}
}
