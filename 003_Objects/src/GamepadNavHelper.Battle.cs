/// <summary>
/// The helper's grids (its main grid, and the one in use) and whether pointer and submit events
/// reach what it selects.
/// </summary>
public partial class GamepadNavHelper
{
	private GamepadGridController mainGridController;

	public bool isActivePointEvent;

	public bool isActiveSubmitEvent;

	public GamepadGridController MainGridController => mainGridController ??= new GamepadGridController();

	/// <summary>The grid the gamepad moves over now.</summary>
	public GamepadGridController ActiveGridController { get; private set; }

	public void SetController(GamepadGridController controller) => ActiveGridController = controller;
}
