/// <summary>
/// Lets a map expose its intercom and stop every intercom at once.
/// </summary>
public interface IMapHasIntercom
{
	IntercomHandler GetIntercom();

	void StopAllIntercoms();
}
