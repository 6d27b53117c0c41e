/*
 * Turns the puck's collider off on enable when a gamepad was connected.
 */
using UnityEngine;

public class AirHockey_Puck : MonoBehaviour
{

	public Collider2D colliderToIgnore;
	public Collider2D puckCollider;

	private void OnEnable()
	{
		 if (GamepadCursor.WasGamepadConnected())
		{
			puckCollider.enabled = false;
		}
	}
}
