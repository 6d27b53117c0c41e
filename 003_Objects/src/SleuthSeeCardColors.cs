using UnityEngine;

/// <summary>
/// Lets the seat see the colours of others' cards.
/// </summary>
public class SleuthSeeCardColors : MonoBehaviour
{}
