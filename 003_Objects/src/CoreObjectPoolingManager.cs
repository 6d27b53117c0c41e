using System.Collections.Generic;

/// <summary>
/// The core objects the game keeps for the whole session, by kind: the achievement unlockables check
/// themselves again after the player's achievements load.
/// </summary>
public class CoreObjectPoolingManager
{
	public List<IAchievementUnlockable> achievementUnlockables = new List<IAchievementUnlockable>();
}
