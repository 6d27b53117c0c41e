/*
 * Pairs an effect name with its Unity AudioClip, both editable in the inspector.
 */
using System;
using UnityEngine;

namespace Objects;

[Serializable]
public class EffectSounds
{
	[SerializeField]
	public string effectName;

	[SerializeField]
	public AudioClip clip;
}
