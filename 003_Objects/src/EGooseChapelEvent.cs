/// <summary>
/// Byte-sized event codes of the Goose Chapel map; the count marker closes the list.
/// </summary>
public enum EGooseChapelEvent : byte
{
	GooseChapelEventsCount
}
