using System;

[Serializable]
public enum GamepadDirection
{
	/// <summary>
	/// NONE is 0, so a default direction means no input.
	/// </summary>
	NONE,
	UP,
	DOWN,
	LEFT,
	RIGHT
}
