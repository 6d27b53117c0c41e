/// <summary>
/// Lets a map expose its chandelier handler to callers holding only the interface.
/// </summary>
public interface IMapHasChandelier
{
	ChandelierHandler GetChandelier();
}
