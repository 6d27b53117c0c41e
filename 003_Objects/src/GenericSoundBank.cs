/*
 * Serializable sound-bank data for the inspector: each Sound holds candidate clips, a volume, a
 * delay and a pitch range, and the banks map enum or string keys to these entries. A map bank
 * holds a reference to the generic bank next to its own dictionary of specific effects.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Objects;
using UnityEngine;
using UnityEngine.Serialization;
using Utilities;

public partial class GenericSoundBank : RaldeTra
{
	[Serializable]
	public partial class Sound
	{
		public bool isNone;
		public AudioClip[] clips;
		public float volume;
		public float delay;
		/// <summary>
		/// The attribute bounds the pitch range between 0 and 2.
		/// </summary>
		[MinMaxRange(0f, 2f)]
		public MinMaxRange pitch;
	}

	[SeparatorAttribute("Specific", true)]
	public GenericSoundBank.Sound bombTick;
	[SpaceAttribute(10f)]
	[SeparatorAttribute("Main", true)]
	public SoundBankDictionary genericSfxs;
}

[Serializable]
public class SoundBankDictionary : SerializableDictionary<ESoundSFX, GenericSoundBank.Sound>
{
	[ReadOnlyAttribute]
	public List<string> backupKeys;
	[ReadOnlyAttribute]
	public List<GenericSoundBank.Sound> backupValues;
}

public partial class MapSoundBank : RaldeTra
{
	public GenericSoundBank genericBank;
	/// <summary>
	/// Assets saved with this field under the name sfxBank still load into it.
	/// </summary>
	[FormerlySerializedAs("sfxBank")]
	public SoundBankDictionary specificSfxs;
}

[Serializable]
public class SoundUIBankDictionary : SerializableDictionary<ESoundUI, GenericSoundBank.Sound>
{
}

public partial class UISoundBank : RaldeTra
{
	public SerializableDictionary<string, GenericSoundBank.Sound> currencySounds;
	public SerializableDictionary<EUnlockableTier, GenericSoundBank.Sound> unlockableTierSounds;
	public SerializableDictionary<ESoundUI, GenericSoundBank.Sound> sfxBank;
}
