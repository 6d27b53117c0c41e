/*
 * Serializable directions where each upper-case name and its mixed-case alias share one value, 0
 * to 4.
 */
using System;

[Serializable]
public enum GamepadDirection
{
	NONE,
	UP,
	DOWN,
	LEFT,
	RIGHT,
	None = NONE,
	Up = UP,
	Down = DOWN,
	Left = LEFT,
	Right = RIGHT
}
