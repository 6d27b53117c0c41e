using UnityEngine;

/// <summary>
/// A card of a seat's frame in the card table's lobby; it shows the seat it belongs to.
/// </summary>
public class CardGameLobbyCard : MonoBehaviour
{
	public CardGamePlayer player;

	public void Initialize(CardGamePlayer _player)
	{
		this.player = _player;
	}
}
