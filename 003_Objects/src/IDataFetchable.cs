/// <summary>
/// Lets a caller ask whether an object has finished initialising.
/// </summary>
public interface IDataFetchable
{
	bool IsInit();
}
