using UnityEngine;

public partial class GenericSoundBank
{
	public partial class Sound
	{
		/// <summary>One of the sound's clips, picked at random; null when it has none.</summary>
		public AudioClip clip => clips != null && clips.Length > 0 ? clips[Random.Range(0, clips.Length)] : null;
	}
}

public partial class MapSoundBank
{
	/// <summary>The map's own sound of the kind, else the generic bank's.</summary>
	public bool Find(ESoundSFX soundType, out GenericSoundBank.Sound sound)
	{
		if (specificSfxs != null && specificSfxs.TryGetValue(soundType, out sound))
			return true;
		if (genericBank != null && genericBank.genericSfxs != null && genericBank.genericSfxs.TryGetValue(soundType, out sound))
			return true;
		sound = null;
		return false;
	}
}
