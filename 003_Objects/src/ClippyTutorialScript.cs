using System.Collections.Generic;
using UnityEngine;

public partial class ClippyTutorialScript
{
	public EClippyTutorialScript Script;

	/// <summary>
	/// .NET does not promise any enumeration order for a Dictionary. Anything that steps through
	/// messages by position should not count on insertion order.
	/// </summary>
	public Dictionary<EClippyTutorialMessage, ClippyTutorialMessage> Messages;

	public int CurrentIndex;

	public bool StayOnScreenAtEnd;

	/// <summary>
	/// StayOnScreenAtEnd defaults to true when the caller omits it.
	/// </summary>
	public ClippyTutorialScript(EClippyTutorialScript _script, Dictionary<EClippyTutorialMessage, ClippyTutorialMessage> _messages, bool _stayOnScreenAtEnd = true)
	{
		Script = _script;
		Messages = _messages;
		StayOnScreenAtEnd = _stayOnScreenAtEnd;
	}

	/// <summary>The message at the script's index (none once the script is finished).</summary>
	public KeyValuePair<EClippyTutorialMessage, ClippyTutorialMessage> GetCurrentMessage() =>
		IsFinished() ? new KeyValuePair<EClippyTutorialMessage, ClippyTutorialMessage>() : messages[CurrentIndex];

	/// <summary>The script moves on to its next message: the one shown hides, the next shows.</summary>
	public void IncreaseIndex()
	{
		if (IsFinished())
			return;
		GetCurrentMessage().Value.OnHide?.Invoke();
		CurrentIndex++;
		if (!IsFinished())
			GetCurrentMessage().Value.OnShow?.Invoke();
	}

	public bool IsFinished() => CurrentIndex >= messages.Length;

	public bool IsLastMessage(int index) => index == messages.Length - 1;

	/// <summary>The last message's hide callback runs (a script that stays on screen at its end hides it later).</summary>
	public void InvokeLastOnHide()
	{
		if (messages.Length > 0)
			messages[messages.Length - 1].Value.OnHide?.Invoke();
	}
}
