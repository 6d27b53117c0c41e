using System;

/// <summary>
/// What an achievement asks for: value is the count a single-level achievement completes at.
/// </summary>
[Serializable]
public class AchievementConfig
{
	public int value;
}
