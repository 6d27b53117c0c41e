/// <summary>
/// The Draft mode's network event codes; the mode names none yet.
/// </summary>
public enum EDraftEvent : byte
{
}
