/// <summary>
/// How fast a positioned sound fades with distance: linear, heavy (with the square of the distance) or
/// gravity (mostly near its source).
/// </summary>
public enum SoundFalloffType
{
	LINEAR,
	HEAVY,
	GRAVITY
}
