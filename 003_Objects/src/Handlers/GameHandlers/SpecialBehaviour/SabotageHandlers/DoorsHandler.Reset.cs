using System;

namespace Handlers.GameHandlers.SpecialBehaviour.SabotageHandlers;

public partial class DoorsHandler
{
	/// <summary>Every door of the scene starts fresh: none locked or closed, and door sabotage no longer blocked.</summary>
	public static void ResetAll()
	{
		IsDoorSabotageBlocked = false;
		foreach (DoorsHandler doors in FindObjectsOfType<DoorsHandler>())
		{
			if (doors.doorsLocked != null) Array.Clear(doors.doorsLocked, 0, doors.doorsLocked.Length);
			if (doors.doorsLockedSpecial != null) Array.Clear(doors.doorsLockedSpecial, 0, doors.doorsLockedSpecial.Length);
			if (doors.doorsLockedRound != null) Array.Clear(doors.doorsLockedRound, 0, doors.doorsLockedRound.Length);
			doors.doorsClosed = false;
			doors.currentDoorsClosingTime = 0f;
		}
	}
}
