namespace Assets.CoreScripts
{
	/// <summary>
	/// The manager of the game's flow; timers read their server time only while it runs.
	/// </summary>
	public class GameFlowManager : Singleton<GameFlowManager>
	{
	}
}
