/// <summary>The game's buttons as the menus read them.</summary>
public enum InputButton
{
	SubmitButton,
	CancelButton
}
