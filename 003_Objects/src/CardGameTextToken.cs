using UnityEngine;

/// <summary>
/// A text token of the card table (the starting text's pieces), cleared once the game runs.
/// </summary>
public class CardGameTextToken : MonoBehaviour
{
}
