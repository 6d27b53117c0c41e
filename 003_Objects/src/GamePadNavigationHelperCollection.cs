/*
 * Serializable pairing of a helper array with a column count.
 */
using System;

[Serializable]
public partial class GamepadNavigationHelperCollection
{
	public GamepadNavigationHelper[] gamepadNavigationHelpers;
	public int columnLength;
}
