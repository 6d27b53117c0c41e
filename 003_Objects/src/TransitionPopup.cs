using UnityEngine;

/// <summary>
/// A popup of the transition screens; the frames shown in it scale with it.
/// </summary>
public class TransitionPopup : MonoBehaviour
{
}
