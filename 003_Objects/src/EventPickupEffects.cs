/// <summary>
/// Pickup effect states; NormalState is 0, so it is the default value.
/// </summary>
public enum EventPickupEffects
{
	NormalState,
	SpeedUp,
	SlowDown
}
