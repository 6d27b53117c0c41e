/// <summary>
/// Something that belongs to a machine's theme.
/// </summary>
public interface IThemedObject
{
	string theme { get; }
}
