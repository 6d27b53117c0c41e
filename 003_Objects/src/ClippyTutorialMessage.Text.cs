/// <summary>
/// The message's text in the player's language, and whether it moves on by itself once typed.
/// </summary>
public partial struct ClippyTutorialMessage
{
	public string message => Message != null ? Message.text : string.Empty;

	public bool overrideTypable;
}
