using UnityEngine;

/// <summary>
/// The trigger area of a figure's place at the card table.
/// </summary>
public class CardGameTableTrigger : MonoBehaviour
{
}
