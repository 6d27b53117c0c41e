/// <summary>
/// Reports the local ticket count as a byte, so it ranges from 0 to 255.
/// </summary>
public interface IMapHasTickets
{
	byte Ticket_GetCurrentNumberOfLocalTickets();
}
