using UnityEngine;

/// <summary>The harvest-and-hunt tutorial: its harvest and hunt phases, and the objects only the local player sees.</summary>
public class TutoHarvestHuntManager : MonoBehaviour
{
	public enum Phase
	{
		None,
		Harvest,
		Hunt
	}

	[SerializeField]
	private GameObject[] localGameObjects = new GameObject[0];

	public Phase CurrentPhase { get; private set; }

	public void OnHarvestPhase() => CurrentPhase = Phase.Harvest;

	public void OnHuntPhase() => CurrentPhase = Phase.Hunt;

	/// <summary>The local player's objects show for the phase (in the hunt).</summary>
	public void SetLocalGameObjects()
	{
		foreach (GameObject local in localGameObjects)
			if (local != null) local.SetActive(CurrentPhase == Phase.Hunt);
	}
}
