/// <summary>An entry the gamepad reaches in a hand-made order: its place, and the label it reads out.</summary>
public partial class GamepadNavigationHelper
{
	/// <summary>The entry's place in the hand-made order (from 1).</summary>
	public int manualIndex;

	/// <summary>The label the entry shows while highlighted.</summary>
	public string manualLabel;

	/// <summary>Puts the entry at the place given in the hand-made order, with its label.</summary>
	public void InitializeManual(int index, string label)
	{
		manualIndex = index;
		manualLabel = label;
		if (textHighlight != null)
			textHighlight.text = label;
	}
}
