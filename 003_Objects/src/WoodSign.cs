using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A wood sign to carve: where the chisel starts, the range it carves in and where it ends (in the
/// chisel's parent space), its three circles (start, middle, end lock-in), the notches the middle one
/// fills in, and how deep it must be carved.
/// </summary>
public class WoodSign : MonoBehaviour
{
	public const int CIRCLE_START = 0;
	public const int CIRCLE_MIDDLE = 1;
	public const int CIRCLE_END = 2;

	public Rect startRange;
	public Rect targetRange;
	public Rect endRange;

	[SerializeField]
	private Image[] circles = new Image[3];

	/// <summary>How many strokes fill the middle circle.</summary>
	public float circle2Notches = 4f;

	/// <summary>How deep the sign must be carved.</summary>
	public int val = 1;

	public int C1 => CIRCLE_START;
	public int C2 => CIRCLE_MIDDLE;
	public int C3 => CIRCLE_END;

	public Image Circle(int index) => circles[index];
}
