namespace Prefabs.UI.Task_Panels.Common;

public abstract partial class TaskPanel
{
	/// <summary>The strikes the panel's tool stamped for wrong picks since it opened.</summary>
	public int Strikes { get; private set; }

	/// <summary>The tool stamps strikes for a wrong pick.</summary>
	protected void Stamp_Tool(int strikes) => Strikes += strikes;
}
