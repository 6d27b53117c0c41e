using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gem store's container of bought rewards.
/// </summary>
public class GemStoreHandler : MonoBehaviour
{
	public readonly List<BaseUnlockablePrefabHandler> rewards = new List<BaseUnlockablePrefabHandler>();

	public void AddNewReward(BaseUnlockablePrefabHandler reward)
	{
		if (!this.rewards.Contains(reward))
		{
			this.rewards.Add(reward);
		}
	}
}
