using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the card game's computer players and keeps the events of the game; an event counts once.
/// </summary>
public class NpcMaster : MonoBehaviour
{
	/// <summary>While set, the host's results stand over the clients'.</summary>
	public static bool protectAuthoritative;

	public StatusReport logicStatus;

	private readonly HashSet<string> events = new HashSet<string>();

	/// <summary>Takes the event; true the first time it happens (and it is then promoted to the game's record).</summary>
	public bool ProcessEvent(string eventName, bool promoteEvent)
	{
		bool isNew = this.events.Add(eventName);
		if (isNew && promoteEvent && this.logicStatus != null)
		{
			this.logicStatus.events.Add(eventName);
		}
		return isNew;
	}

	public bool ProcessEvent(ItemEventType itemEvent, bool promoteEvent) => this.ProcessEvent(ItemLogic.GetItemEvent(itemEvent), promoteEvent);
}
