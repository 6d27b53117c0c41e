using System;

/// <summary>The areas where the player acts: what runs when an action starts and when it ends.</summary>
public static class ActionArea
{
	public static Action OnActionStarted;

	public static Action OnActionEnded;
}
