using Objects;

/// <summary>
/// The game's cloud data client: the signed-in player's record and session, and the collections the
/// game updates (room mappings, ban mappings, participants).
/// </summary>
public class AmazonClient
{
	/// <summary>The signed-in account on the cloud.</summary>
	public class AwsUser
	{
		public string username;
	}

	public static AmazonClient Instance { get; } = new AmazonClient();

	/// <summary>The player's record and session; null until the player signs in to the cloud.</summary>
	public User User;

	public Session Session;

	public AwsUser awsUser;

	public readonly Participants Participants = new Participants();

	public readonly AmazonCollection RoomMapping = new AmazonCollection("roomMapping");

	public readonly AmazonCollection BanUserCrossPlatformMapping = new AmazonCollection("banUserCrossPlatformMapping");

	/// <summary>The cloud's players collection.</summary>
	public readonly AmazonCollection Users = new AmazonCollection("users");
}
