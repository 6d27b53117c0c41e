using UnityEngine;

/// <summary>
/// An interaction spot that offers several bubbles, for the event whose id it holds.
/// </summary>
public class MultipleBubblesTrigger : MonoBehaviour
{
	public string EventId;
}
