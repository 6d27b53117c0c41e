using Photon.Pun;
using Photon.Realtime;
using UnityEngine.Events;

namespace Assets.CoreScripts
{
	public partial class NetworkManager
	{
		private UnityEvent<ClientState, ClientState> stateEvent;

		/// <summary>Raised with the client's state before and after, each time the Photon client's state changes.</summary>
		public UnityEvent<ClientState, ClientState> StateEvent
		{
			get
			{
				if (stateEvent == null)
				{
					stateEvent = new UnityEvent<ClientState, ClientState>();
					PhotonNetwork.NetworkingClient.StateChanged += (before, after) => stateEvent.Invoke(before, after);
				}
				return stateEvent;
			}
		}

		public bool IsMasterClient() => PhotonNetwork.IsMasterClient;

		public bool InRoom => PhotonNetwork.InRoom;

		/// <summary>The master client removes the room's player of the user id from the room.</summary>
		public void KickPlayerById(string userId)
		{
			foreach (Player player in PhotonNetwork.PlayerListOthers)
				if (player.UserId == userId)
					PhotonNetwork.CloseConnection(player);
		}
	}
}
