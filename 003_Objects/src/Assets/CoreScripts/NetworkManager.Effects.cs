using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;
using UnityEngine;

namespace Assets.CoreScripts
{
	/// <summary>
	/// The effects every client shows together: one client asks (the "server" call), and each client
	/// (the "client" call) makes the effect itself.
	/// </summary>
	public partial class NetworkManager : IOnEventCallback
	{
		/// <summary>The Photon event code of the teleport effect.</summary>
		public const byte CreateEffectAnimEvent = 199;

		private bool listeningForEffects;

		/// <summary>Asks every client (the others only, when asked) to show the teleport effect at the position.</summary>
		public void CreateEffectAnimServerRpc(Vector2 position, bool othersOnly)
		{
			ListenForEffects();
			PhotonNetwork.RaiseEvent(CreateEffectAnimEvent, new object[] { position.x, position.y },
				new RaiseEventOptions { Receivers = othersOnly ? ReceiverGroup.Others : ReceiverGroup.All }, SendOptions.SendReliable);
		}

		/// <summary>This client shows the teleport effect at the position.</summary>
		public void CreateEffectAnimClientRpc(Vector2 position)
		{
			if (BasementTeleportHandler.Instance != null)
				BasementTeleportHandler.Instance.CreateEffectAnim(position);
		}

		/// <summary>Makes the prefab's copy on this client, under the parent, at the position.</summary>
		public static GameObject SyncInstantiate(GameObject prefab, Transform parent, Vector2 position, Quaternion rotation) =>
			Object.Instantiate(prefab, position, rotation, parent);

		/// <summary>The client takes the effect events from now on.</summary>
		public void ListenForEffects()
		{
			if (listeningForEffects) return;
			listeningForEffects = true;
			PhotonNetwork.AddCallbackTarget(this);
		}

		public void OnEvent(EventData photonEvent)
		{
			if (photonEvent.Code == CreateEffectAnimEvent && photonEvent.CustomData is object[] data && data.Length >= 2)
				CreateEffectAnimClientRpc(new Vector2((float)data[0], (float)data[1]));
		}
	}
}
