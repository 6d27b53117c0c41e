using System;
using UnityEngine;

/// <summary>The explore mode's director: it queues the player for the map asked (the one in the scene, when there is one).</summary>
public class DOTSNETDirector : MonoBehaviour
{
	public static DOTSNETDirector Instance { get; private set; }

	/// <summary>Raised with the index of the map the player queued for.</summary>
	public event Action<int> OnExploreMap;

	/// <summary>The map the player waits for; -1 while none.</summary>
	public int QueuedMapIndex { get; private set; } = -1;

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public void ExploreMap(int mapIndex)
	{
		QueuedMapIndex = mapIndex;
		OnExploreMap?.Invoke(mapIndex);
	}
}
