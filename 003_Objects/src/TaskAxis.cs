/// <summary>The axis a task's dots run along (None, then Horizontal 1 and Vertical 2, as the dot panels count them).</summary>
public enum TaskAxis
{
	None,
	Horizontal,
	Vertical
}
