/// <summary>
/// The DineAndDash mode's network event codes; the mode names none yet.
/// </summary>
public enum EDineAndDashEvent : byte
{
}
