using UnityEngine;

/// <summary>
/// Holds a statue part in place; the part that lacks it is the one the player has to fix.
/// </summary>
public class Pin : MonoBehaviour
{
}
