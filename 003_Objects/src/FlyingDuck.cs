using UnityEngine;

/// <summary>
/// The duck that flies over the card table as the pointer: the controller moves it while useController
/// is set, and its cursor shows then.
/// </summary>
public class FlyingDuck : MonoBehaviour
{
	public bool useController;

	public GameObject cursor;
}
