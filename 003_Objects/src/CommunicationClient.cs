/// <summary>
/// The game's client to its backends: the local player's account, and the Vera client's player
/// (whose id stands in when there is no PlayFab id).
/// </summary>
public class CommunicationClient
{
	/// <summary>The Vera backend's client: the player it signed in.</summary>
	public class VeraClient
	{
		public class VeraPlayer
		{
			public string Id;
		}

		public VeraPlayer currPlayer;
	}

	public static CommunicationClient instance { get; } = new CommunicationClient();

	public static readonly VeraClient Vera = new VeraClient();

	public readonly FlightPlayer Player = new FlightPlayer();
}
