/*
 * Declares static tables of translated tutorial texts, keyed by message enum, for the goose, menu,
 * duck and claw machine tutorials. It also declares two arrays of duck chat messages, and each
 * message flags whether it needs a body.
 */
using System.Collections.Generic;
using UnityEngine;

public struct DuckTutorialChatMessage
{
	public TranslationItem Message;
	public bool NeedsBody;

	public DuckTutorialChatMessage(TranslationItem _message, bool _needsBody)
	{
		Message = new TranslationItem();
		NeedsBody = false;
	}
}

public static class ClippyTutorialMessages
{
	public static Dictionary<EClippyTutorialMessage, TranslationItem> GooseTutorialMessages;

	public static Dictionary<EClippyTutorialMessage, TranslationItem> MenuTutorialMessages;

	public static Dictionary<EClippyTutorialMessage, TranslationItem> DuckTutorialMessages;

	public static Dictionary<EClippyTutorialMessage, TranslationItem> ClawMachineTutorialMessages;

	public static DuckTutorialChatMessage[] DuckTutorialChatMessages;

	public static DuckTutorialChatMessage[] DuckTutorialSusChatMessages;
}
