using Assets.CoreScripts;
using BestHTTP;
using ExitGames.Client.Photon;
using Managers;
using Newtonsoft.Json;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;
using UnityEngine.Networking;

namespace Assets.Scripts.Managers;

// AdminRequestManager solves the problem of sending admin jwt tokens which are too large
// to realisticly encode as an integer/room properties. Messages are sent to the master client
// as a custom event holding a byte array with a json representation of MessageToMasterClient.
public static class AdminRequestManager
{
	public const byte AdminRequestCode = 219;

	static AdminRequestManager()
	{
		NetworkManager.Instance.StateEvent.AddListener(StateChanged);
	}

	/// <summary>
	/// The event handler is added each time the state becomes ConnectedToMaster, so reconnecting
	/// adds another subscription.
	/// </summary>
	static private void StateChanged(ClientState before, ClientState after)
	{
		switch (after)
		{
			case ClientState.ConnectedToMaster:
				PhotonNetwork.NetworkingClient.EventReceived += OnEvent;
				break;
		}
	}

	static private void OnEvent(EventData photonEvent)
	{
		Debug.Log($"Rec evt: {photonEvent.Code}");
		if (photonEvent.Code == AdminRequestCode)
		{
			//Only the master client should receive admin packets
			if (!NetworkManager.Instance.IsMasterClient())
				return;

			// The payload must be a UTF-8 JSON byte array. Any other type makes the cast throw.
			string json = System.Text.Encoding.UTF8.GetString((byte[])photonEvent.CustomData);
			Debug.Log("Received admin request from " + photonEvent.Sender);
			MessageToMasterClient admin = JsonConvert.DeserializeObject<MessageToMasterClient>(json);

			Debug.Log("Got Admin Jwt from " + photonEvent.Sender);
			// The JWT is checked by DatabaseManager, and the result is stored against the Photon
			// sender's actor number.
			PlayerManager.Instance.SetPlayerAdmin(photonEvent.Sender, DatabaseManager.Instance.VerifyJWTAdmin(admin.jwt));
			return;
		}
	}
}
