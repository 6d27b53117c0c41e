/// <summary>
/// Sabotage start and stop hooks, each naming the sabotage by a string id.
/// </summary>
public interface IMapWithSabotages
{
	void OnSabotageStart(string _sabotageId);

	void OnSabotageStop(string _sabotageId);
}
