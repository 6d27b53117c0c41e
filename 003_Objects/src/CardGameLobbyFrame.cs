using UnityEngine;

/// <summary>
/// A seat frame of the card table's lobby.
/// </summary>
public class CardGameLobbyFrame : MonoBehaviour
{
}
