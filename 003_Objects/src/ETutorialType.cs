/// <summary>
/// Tutorial kinds stored as a byte; None is 0, so it is the default value.
/// </summary>
public enum ETutorialType : byte
{
	None,
	Goose,
	Duck,
	Fun
}
