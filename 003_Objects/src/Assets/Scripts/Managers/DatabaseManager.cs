namespace Assets.Scripts.Managers;

/// <summary>A message a client sends the master client: the admin token it signs in with.</summary>
[System.Serializable]
public class MessageToMasterClient
{
	public string jwt;
}

/// <summary>
/// The game's account database. Admin tokens are signed by the game's account servers, which this
/// build has no key or connection for, so no token is ever taken as an admin's.
/// </summary>
public class DatabaseManager
{
	public static DatabaseManager Instance { get; } = new DatabaseManager();

	/// <summary>Whether the token is a verified admin token: always refused here (see the class summary).</summary>
	public bool VerifyJWTAdmin(string jwt) => false;
}
