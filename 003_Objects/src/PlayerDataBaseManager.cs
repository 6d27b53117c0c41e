using Photon.Pun;

/// <summary>
/// This client's player as the lounge games know them: their id and whether they lost the connection.
/// </summary>
public class PlayerDataBaseManager
{
	public class LocalData
	{
		public string playerId => PhotonNetwork.LocalPlayer?.UserId ?? string.Empty;

		public SyncedValue<bool> disconnected = new SyncedValue<bool>(false);
	}

	public static PlayerDataBaseManager ins { get; } = new PlayerDataBaseManager();

	public LocalData localData = new LocalData();
}
