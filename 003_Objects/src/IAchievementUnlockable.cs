/// <summary>
/// Something the player unlocks through achievements; it checks its state again once the player's
/// achievements are known (after a game too, with endGame set).
/// </summary>
public interface IAchievementUnlockable
{
	void CheckUnlockables(bool endGame);
}
