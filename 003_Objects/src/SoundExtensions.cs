using System.Collections.Generic;

/// <summary>A sound played by name, and its volume.</summary>
public class NamedSound
{
	public const float DEFAULT_VOLUME = 0.75f;

	public string Name;

	public float Volume = DEFAULT_VOLUME;
}

/// <summary>Sounds played by name (the audio manager's clip of the name), and their settings by name.</summary>
public static class SoundExtensions
{
	private static readonly Dictionary<string, NamedSound> sounds = new Dictionary<string, NamedSound>();

	extension(Sound)
	{
		/// <summary>Plays the audio manager's clip of the name.</summary>
		public static void Play(string name)
		{
			if (AudioManager.HasInstance)
				AudioManager.Instance.PlaySound(name);
		}

		/// <summary>The settings of the sound of the name (made, at the default volume, the first time it is asked for).</summary>
		public static NamedSound GetOrCreateSound(string name)
		{
			if (name == null)
				return null;
			if (!sounds.TryGetValue(name, out NamedSound sound))
				sounds[name] = sound = new NamedSound { Name = name };
			return sound;
		}
	}
}
