/// <summary>
/// Tracker kinds stored as a byte; None is 0, so it is the default value.
/// </summary>
public enum ETrackerType : byte
{
	None,
	Generic,
	SandboxDummy
}
