using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An achievement of levels: its span is radius * 2 + 1 steps, and each defined level names the
/// characters (keys) it is about.
/// </summary>
[Serializable]
public class MultilevelAchievementConfig : AchievementConfig
{
	[Serializable]
	public class Level
	{
		public List<string> keys = new List<string>();
	}

	public int radius;

	public List<Level> levels = new List<Level>();

	/// <summary>The step of the span a value reaches: the value held between 0 and the span.</summary>
	public int getLevel(int _value)
	{
		return Mathf.Clamp(_value, 0, this.radius * 2 + 1);
	}
}
