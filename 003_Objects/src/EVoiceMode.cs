/// <summary>
/// Voice modes stored as a byte; None is 255, so default(EVoiceMode) is Proximity, not None.
/// </summary>
public enum EVoiceMode : byte
{
	None = 255,
	Proximity = 0,
	Team = 1,
	Global = 2
}
