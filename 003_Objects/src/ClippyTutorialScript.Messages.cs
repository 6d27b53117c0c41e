using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The script's messages in order, which side of the screen the box shows on, and whether its
/// messages move on by themselves once typed.
/// </summary>
public partial class ClippyTutorialScript
{
	public KeyValuePair<EClippyTutorialMessage, ClippyTutorialMessage>[] messages =>
		Messages != null ? Messages.ToArray() : new KeyValuePair<EClippyTutorialMessage, ClippyTutorialMessage>[0];

	public EClippyTutorialOrientation orientation;

	public bool overrideTypable;
}
