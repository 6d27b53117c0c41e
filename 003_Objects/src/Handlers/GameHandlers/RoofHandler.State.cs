namespace Handlers.GameHandlers;

public partial class RoofHandler
{
	/// <summary>Puts every roof of the handler in the state.</summary>
	public void ChangeRoofState(RoofState newState)
	{
		foreach (Roof roof in roofs)
		{
			if (roof != null)
				roof.ChangeState(newState);
		}
	}
}
