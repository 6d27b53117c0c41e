using Prefabs.UI.Task_Panels.Common;

public partial class BirdVaccine_IO
{
	/// <summary>The last press of a solved vaccine puzzle: the task completes and the panel closes.</summary>
	private void OnPressButton() => CompleteAndClose();
}
