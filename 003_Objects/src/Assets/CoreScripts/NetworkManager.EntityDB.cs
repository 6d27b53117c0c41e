using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;
using Photon.Realtime;

namespace Assets.CoreScripts
{
	/// <summary>Where a network message goes: every client, for one piece of data.</summary>
	public enum ServerToClientId : byte
	{
		SINGLE_DATA = 163
	}

	/// <summary>Who sent a network message.</summary>
	public enum MessageOrigin
	{
		Server,
		Client
	}

	/// <summary>
	/// The entity database: values kept per entity (by user id) under keys, as this client knows
	/// them; and messages sent to every client.
	/// </summary>
	public partial class NetworkManager
	{
		/// <summary>One entity's values.</summary>
		public class NetworkEntity
		{
			private readonly Dictionary<string, object> parameters;

			public NetworkEntity(Dictionary<string, object> parameters) => this.parameters = parameters;

			public object GetParameter(string key) => parameters.TryGetValue(key, out object value) ? value : null;

			/// <summary>Forgets the entity's task interactions (the "Interact" values).</summary>
			public void ResetInteractDB()
			{
				foreach (var key in new List<string>(parameters.Keys))
					if (key.StartsWith("Interact"))
						parameters.Remove(key);
			}
		}

		private readonly Dictionary<string, Dictionary<string, object>> entityDB = new Dictionary<string, Dictionary<string, object>>();

		private Dictionary<string, object> EntityValues(string entityId)
		{
			if (!entityDB.TryGetValue(entityId ?? string.Empty, out var values))
				entityDB[entityId ?? string.Empty] = values = new Dictionary<string, object>();
			return values;
		}

		public NetworkEntity GetNetworkEntity(string entityId) => new NetworkEntity(EntityValues(entityId));

		/// <summary>The local player's entity.</summary>
		public NetworkEntity PlayerEntity => GetNetworkEntity(PhotonNetwork.LocalPlayer?.UserId);

		public bool IsServer => IsHost;

		public void SetEntityDBValue(string entityId, string key, object value) => EntityValues(entityId)[key] = value;

		public T GetEntityDBValue<T>(string entityId, string key) =>
			EntityValues(entityId).TryGetValue(key, out object value) && value is T typed ? typed : default;

		public void DeleteEntityDBValue(string entityId, string key) => EntityValues(entityId).Remove(key);

		/// <summary>Sets the value at once, as every client will have it.</summary>
		public void ForceUpdateNetVar(string entityId, string key, object value) => SetEntityDBValue(entityId, key, value);

		/// <summary>Sends a metric about the player to every client, without waiting for an answer.</summary>
		public void TransmitAndForgetToAllClients(ServerToClientId id, MessageOrigin origin, EMetrics metric, PlayableEntity player) =>
			PhotonNetwork.RaiseEvent((byte)id, new object[] { (int)origin, (int)metric, player != null ? player.PlayerId : null },
				new RaiseEventOptions { Receivers = ReceiverGroup.All }, SendOptions.SendUnreliable);
	}
}
