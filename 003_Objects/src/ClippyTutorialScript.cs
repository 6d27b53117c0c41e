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
	}

	public KeyValuePair<EClippyTutorialMessage, ClippyTutorialMessage> GetCurrentMessage() => new KeyValuePair<EClippyTutorialMessage, ClippyTutorialMessage>();

	public void IncreaseIndex()
	{
	}

	public bool IsFinished() => false;

	public bool IsLastMessage(int index) => false;

	public void InvokeLastOnHide()
	{
	}
}
