using UnityEngine;

/// <summary>
/// Hides a saboteur's card from surveillance while hidden is set.
/// </summary>
public class SaboteurHideCard : MonoBehaviour
{
	public bool hidden = true;
}
