/// <summary>
/// The arrows a script starts with: its intro steps point at nothing yet.
/// </summary>
public static class ClippyTutorialScriptExtensions
{
	public static ClippyTutorialArrows GetTutorialArrows(this EClippyTutorialScript script) => new ClippyTutorialArrows();
}
