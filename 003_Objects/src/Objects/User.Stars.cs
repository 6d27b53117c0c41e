namespace Objects;

public partial class User
{
	/// <summary>The white stars the player holds (the leaderboard's score).</summary>
	public int WhiteStars;
}
