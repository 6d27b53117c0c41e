using System;
using ExitGames.Client.Photon;
using Photon.Pun;
using Photon.Realtime;

namespace Managers.GameManagers
{
	public abstract partial class GameModeEvents<TManager, TType>
	{
		/// <summary>The Photon event code the modes' events travel under.</summary>
		public const byte GameModeEventCode = (byte)PluginEvents.EEventType.GameMode;

		private bool listening;

		/// <summary>
		/// Sends the mode's event and its data to the target players; each receiving module gets
		/// it in OnGameModeEventReceive (the data from slot 0).
		/// </summary>
		public void SendGameModeEvent(TType _event, RpcTarget target, params object[] data)
		{
			Listen();
			var content = new object[data.Length + 2];
			content[0] = typeof(TType).Name;
			content[1] = Convert.ToInt32(_event);
			Array.Copy(data, 0, content, 2, data.Length);
			PhotonNetwork.RaiseEvent(GameModeEventCode, content, new RaiseEventOptions { Receivers = ReceiversOf(target) }, SendOptions.SendReliable);
		}

		/// <summary>Starts taking the room's events of this mode (once).</summary>
		public void Listen()
		{
			if (listening)
				return;
			listening = true;
			PhotonNetwork.NetworkingClient.EventReceived += OnEvent;
		}

		/// <summary>Stops taking the room's events (the mode is unloaded).</summary>
		public void StopListening()
		{
			if (!listening)
				return;
			listening = false;
			PhotonNetwork.NetworkingClient.EventReceived -= OnEvent;
		}

		private void OnEvent(EventData photonEvent)
		{
			if (photonEvent.Code != GameModeEventCode || !(photonEvent.CustomData is object[] content) || content.Length < 2
				|| !(content[0] is string type) || type != typeof(TType).Name)
				return;
			var data = new object[content.Length - 2];
			Array.Copy(content, 2, data, 0, data.Length);
			OnGameModeEventReceive((TType)Enum.ToObject(typeof(TType), content[1]), data);
		}

		private static ReceiverGroup ReceiversOf(RpcTarget target)
		{
			switch (target)
			{
				case RpcTarget.Others:
				case RpcTarget.OthersBuffered:
					return ReceiverGroup.Others;
				case RpcTarget.MasterClient:
					return ReceiverGroup.MasterClient;
				default:
					return ReceiverGroup.All;
			}
		}
	}
}
