using System.Linq;

/// <summary>
/// The tutorial's arrows as a state: which of the fourteen arrows show, the exclamation and undo
/// marks, where the selection or box arrow points, and the look the arrows take.
/// </summary>
public partial class ClippyTutorialArrows
{
	public const int ARROW_COUNT = 14;

	// The arrows named by the tutorial.
	public const int ARROW_A1 = 0;
	public const int ARROW_B1 = 1;
	public const int ARROW_EXCLAM = 11;

	public bool[] visible = new bool[ARROW_COUNT];
	public bool exclamation;
	public bool undo;

	/// <summary>Where the moving arrow points ("SelectionUp", "BoxDown"...); empty when it stands still.</summary>
	public string movement = string.Empty;

	/// <summary>The arrows' look ("NormalLocked", "DestroyedUnlocked"); empty for the plain look.</summary>
	public string look = string.Empty;

	public ClippyTutorialArrows()
	{
	}

	public ClippyTutorialArrows(bool a0, bool a1, bool a2, bool a3, bool a4, bool a5, bool a6, bool a7, bool a8, bool a9, bool a10, bool a11, bool a12, bool a13)
	{
		SetVisibility(a0, a1, a2, a3, a4, a5, a6, a7, a8, a9, a10, a11, a12, a13);
	}

	public ClippyTutorialArrows SetVisibility(params bool[] arrows)
	{
		for (int i = 0; i < ARROW_COUNT; i++) visible[i] = i < arrows.Length && arrows[i];
		return this;
	}

	public void SetArrowState(int arrow, bool shown) => visible[arrow] = shown;

	public bool AnyShown => exclamation || visible.Any(shown => shown);

	public void ClearAll()
	{
		visible = new bool[ARROW_COUNT];
		exclamation = false;
		undo = false;
		movement = string.Empty;
	}

	public void ShowExclam() => exclamation = true;

	public void ShowUndo() => undo = true;

	public ClippyTutorialArrows FlipUndo()
	{
		undo = !undo;
		return this;
	}

	public ClippyTutorialArrows MoveUpSelection() => Move("SelectionUp");
	public ClippyTutorialArrows MoveRightSelection() => Move("SelectionRight");
	public ClippyTutorialArrows MoveUpBox() => Move("BoxUp");
	public ClippyTutorialArrows MoveDownBox() => Move("BoxDown");

	public ClippyTutorialArrows AllToNormalLocked() => Look("NormalLocked");
	public ClippyTutorialArrows AllToDestroyedUnlocked() => Look("DestroyedUnlocked");

	private ClippyTutorialArrows Move(string to)
	{
		movement = to;
		return this;
	}

	private ClippyTutorialArrows Look(string newLook)
	{
		look = newLook;
		return this;
	}
}
