/// <summary>
/// The Classic mode's network event codes; the mode names none yet.
/// </summary>
public enum EClassicEvent : byte
{
}
