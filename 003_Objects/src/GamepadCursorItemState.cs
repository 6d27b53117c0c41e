using System;

[Serializable]
public enum GamepadCursorItemState
{
	/// <summary>
	/// Idle is 0, which is the state of a freshly defaulted item.
	/// </summary>
	Idle,
	PickedUp,
	Locked,
	Pickup = PickedUp,
	Hover,
	Off,
	Empty,
	Unusable
}
