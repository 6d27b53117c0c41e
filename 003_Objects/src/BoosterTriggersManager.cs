using System;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

/// <summary>Tells its listeners when a booster is given (and to whom, when known).</summary>
public class BoosterTriggersManager : MonoBehaviour
{
	public event Action<EBoosters, PlayableEntity> OnBoosterTriggered;

	public void TriggerBoosterEvent(EBoosters _booster, PlayableEntity _target)
	{
		this.OnBoosterTriggered?.Invoke(_booster, _target);
	}
}
