using UnityEngine;

/// <summary>
/// Hides a spy's card from surveillance while hidden is set.
/// </summary>
public class SpyHideCard : MonoBehaviour
{
	public bool hidden = true;
}
