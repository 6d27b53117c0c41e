/*
 * Holds a string-keyed dictionary of Achievement entries.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class GameAchievements
{
	public Dictionary<string, Achievement> achievements;
}
