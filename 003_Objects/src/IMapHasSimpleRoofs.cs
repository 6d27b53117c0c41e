/// <summary>
/// Lets a map expose its simple roof handler to callers holding the interface.
/// </summary>
public interface IMapHasSimpleRoofs
{
	SimpleRoofHandler GetSimpleRoofs();
}
