/// <summary>How a main UI button behaves: it can be pressed, or it shows it can't.</summary>
public enum MainUIButtonType
{
	INTERACTABLE,
	LOCKED
}
