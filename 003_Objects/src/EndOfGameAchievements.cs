/*
 * Serializable record of one achievement id with its integer value.
 */
using System;

[Serializable]
public class EndOfGameAchievements
{
	public EndOfGameAchievements(string id, int progress)
	{
	}

	public string achievementId;

	public int value;
}
