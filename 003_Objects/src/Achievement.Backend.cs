/// <summary>
/// An achievement as the game's backend and Steam know it.
/// </summary>
public partial class Achievement
{
	/// <summary>The task or feature key the achievement belongs to.</summary>
	public string key;

	public AchievementConfig config = new AchievementConfig();

	/// <summary>Whether it counts in levels (config is then a MultilevelAchievementConfig).</summary>
	public bool multilevel;

	/// <summary>Magic achievements are hidden ones that go on counting past completion.</summary>
	public bool magic;

	public bool acceptsMagic;

	public string steamId;

	public string rewardId;

	public string subRewardId;

	public string wrongAnswerToRewardId;

	/// <summary>The name of its picture under Resources/SeenOnTV.</summary>
	public string seenOnTv;

	/// <summary>The rewards the achievement gives at the player's value.</summary>
	public AchievementRewards GetAchievementRewards(int _value)
	{
		return this.rewards;
	}
}
