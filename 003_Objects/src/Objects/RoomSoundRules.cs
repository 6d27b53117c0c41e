/*
 * Sound settings for one named room: a main-ambient flag, per-ambient flags and named effect
 * clips.
 */
using System;
using UnityEngine;

namespace Objects;

[Serializable]
public class RoomSoundRules
{
	[SerializeField]
	public string roomName;

	[SerializeField]
	public bool mainAmbient;

	[SerializeField]
	public bool[] roomAmbient;

	[SerializeField]
	public EffectSounds[] environmentEffects;

	public AudioClip GetEffectForRoom()
	{
		return null;
	}
}
