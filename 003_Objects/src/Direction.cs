/// <summary>The four ways the UI's navigation moves.</summary>
public enum Direction
{
	Left,
	Right,
	Up,
	Down
}
