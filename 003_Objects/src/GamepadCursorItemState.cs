/*
 * Serializable cursor item states; Pickup is an alias equal to PickedUp, so the two names compare
 * equal.
 */
using System;

[Serializable]
public enum GamepadCursorItemState
{
	Idle,
	PickedUp,
	Locked,
	Hover,
	Off,
	Empty,
	Unusable,
	Pickup = PickedUp
}
