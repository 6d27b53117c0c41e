using System;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>
/// Tells the listeners of the match's weapons about noises made in the world.
/// </summary>
public partial class WeaponsManager : MonoBehaviour
{
	/// <summary>Source, weapon, how far the noise carries, and whether an AI entity made it.</summary>
	public event Action<PlayableEntity, EWeapons, float, bool> OnNoise;

	public void TriggerSoundOnNoisyness(PlayableEntity _source, EWeapons _weapon, float _maxDistance, bool _fromAI)
	{
		this.OnNoise?.Invoke(_source, _weapon, _maxDistance, _fromAI);
	}
}
