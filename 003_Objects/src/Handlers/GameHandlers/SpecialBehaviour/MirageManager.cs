namespace Handlers.GameHandlers.SpecialBehaviour
{
	/// <summary>
	/// The mirage: the local player may fake a mirage of themself while it runs.
	/// </summary>
	public class MirageManager : Singleton<MirageManager>
	{
		public bool IsFakingMirage { get; private set; }

		public void StartFakingMirage() => IsFakingMirage = true;

		public void StopFakingMirage() => IsFakingMirage = false;
	}
}
