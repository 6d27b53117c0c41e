namespace Managers.GameManagers
{
	public abstract partial class GameModeEvents<TManager, TType>
	{
		/// <summary>The mode manager the module belongs to (its master); a mode made without one sets it.</summary>
		public TManager Owner { get => master; set => master = value; }
	}
}
