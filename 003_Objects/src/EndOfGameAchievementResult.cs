/*
 * Serializable outcome with achievement and reward success flags, plus justAchieved mapping string
 * keys to string arrays.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EndOfGameAchievementResult
{
	public EndOfGameAchievementResult()
	{
	}

	public bool achievementSuccess;

	public bool rewardSuccess;

	public Dictionary<string, string[]> justAchieved;
}
