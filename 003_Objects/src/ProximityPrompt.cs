using UnityEngine;

/// <summary>The prompt shown when a player comes near an entity; its mode says how it is triggered.</summary>
public class ProximityPrompt : MonoBehaviour
{
	public int mode;
}
