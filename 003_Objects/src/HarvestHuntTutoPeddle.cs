using UnityEngine;

/// <summary>A pedal of the harvest-and-hunt tutorial: its objects only the local player sees.</summary>
public class HarvestHuntTutoPeddle : MonoBehaviour
{
	[SerializeField]
	private GameObject[] localGameObjects = new GameObject[0];

	/// <summary>The local player's objects show while the pedal does.</summary>
	public void SetLocalGameObjects()
	{
		foreach (GameObject local in localGameObjects)
			if (local != null) local.SetActive(gameObject.activeInHierarchy);
	}
}
