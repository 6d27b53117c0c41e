/// <summary>
/// The gamepad's face buttons, by their Xbox names.
/// </summary>
public enum XboxControllerMap
{
	A,
	B,
	X,
	Y
}
