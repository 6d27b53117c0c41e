public partial class BrushTeeth
{
	private bool allClean;

	/// <summary>Every tooth is clean; the first time it becomes so, the panel's win plays.</summary>
	private bool finished
	{
		get => allClean;
		set
		{
			bool justFinished = value && !allClean;
			allClean = value;
			if (justFinished)
				CheckWin();
		}
	}
}
