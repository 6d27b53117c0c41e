using Photon.Pun;

namespace Assets.CoreScripts
{
	/// <summary>
	/// The game's network manager: the room's server clock.
	/// </summary>
	public partial class NetworkManager : Singleton<NetworkManager>
	{
		public int GetServerTimeInMS()
		{
			return PhotonNetwork.ServerTimestamp;
		}
	}
}
