using System.Linq;
using Photon.Pun;

namespace Assets.CoreScripts
{
	/// <summary>
	/// The match's players as the map managers read them: host, room size, ready count and ids.
	/// </summary>
	public partial class NetworkManager
	{
		public const string READY_PROPERTY = "Ready";

		public string matchId;
		public int playerNumberIdentifier;
		public bool safewordUsed;
		/// <summary>Sprite RPC names cached for this match (CacheNetSpriteRPCs).</summary>
		public string[] cachedSpriteRPCs;

		public bool IsHost => PhotonNetwork.IsMasterClient;
		public bool IsOnline => PhotonNetwork.IsConnected && !PhotonNetwork.OfflineMode;

		public int PlayerCount() => PhotonNetwork.CurrentRoom != null ? PhotonNetwork.CurrentRoom.PlayerCount : 0;

		public int CountPlayersReady() => PhotonNetwork.CurrentRoom == null ? 0
			: PhotonNetwork.PlayerList.Count(p => p.CustomProperties.TryGetValue(READY_PROPERTY, out object ready) && ready is true);

		public void CacheNetSpriteRPCs()
		{
			cachedSpriteRPCs = PhotonNetwork.PhotonServerSettings != null ? PhotonNetwork.PhotonServerSettings.RpcList.ToArray() : new string[0];
		}
	}
}
