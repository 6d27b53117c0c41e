using UnityEngine;

/// <summary>
/// The card game's settings: whether it is played online (in a room) and the token prefab.
/// </summary>
public static class CardGameVariables
{
	public static bool online => Photon.Pun.PhotonNetwork.InRoom;

	/// <summary>The token prefab, from Resources/CardGame/Token; a blank object when there is none.</summary>
	public static GameObject cardGameToken => token != null ? token : token = Resources.Load<GameObject>("CardGame/Token") ?? new GameObject("CardGameToken", typeof(CardGameToken));

	private static GameObject token;
}
