using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling collection of the battle pass tab: the rewards it lists.
/// </summary>
public class AbstractBPScrollingCollection : MonoBehaviour
{
	public readonly List<BaseUnlockablePrefabHandler> rewards = new List<BaseUnlockablePrefabHandler>();

	public void AddReward(BaseUnlockablePrefabHandler reward)
	{
		if (!this.rewards.Contains(reward))
		{
			this.rewards.Add(reward);
		}
	}
}
