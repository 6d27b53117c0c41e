using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The showcase container of rewards still locked behind battle pass points.
/// </summary>
public class LockedObject_ShowcaseContainer : MonoBehaviour
{
	public readonly List<BaseUnlockablePrefabHandler> lockedRewards = new List<BaseUnlockablePrefabHandler>();

	public void AddLockedReward(BaseUnlockablePrefabHandler reward)
	{
		if (!this.lockedRewards.Contains(reward))
		{
			this.lockedRewards.Add(reward);
		}
	}
}
