using Managers.GameManagers;

namespace Managers.GameManagers
{
	/// <summary>
	/// Base for a mode's event handler; TManager is the owning mode manager and TType is the
	/// struct-constrained event type, such as an event enum.
	/// </summary>
	public abstract partial class GameModeEvents<TManager, TType> where TManager : GameModeManager where TType : struct
	{
		/// <summary>
		/// Manager this module forwards events to, passed in through the constructor.
		/// </summary>
		protected TManager master;

		public GameModeEvents(TManager _master)
		{
			master = _master;
		}

		/// <summary>
		/// For the modes' event modules that take no master.
		/// </summary>
		protected GameModeEvents()
		{
		}

		public abstract void OnGameModeEventReceive(TType _event, object[] _eventData);
	}
}
