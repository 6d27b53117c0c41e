/// <summary>The kinds of popup the popup queue shows.</summary>
public enum PopupSubtype
{
	INFO,
	REWARD
}
