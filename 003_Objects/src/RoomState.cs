using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;

/// <summary>
/// The room as the lounge games see it: who hosts, which players are in it, and a host hand-over under way.
/// </summary>
public class RoomState
{
	public class HostTransfer
	{
		/// <summary>Whether this client is being made host.</summary>
		public bool amIBeingForced;
	}

	public static RoomState Singleton { get; } = new RoomState();

	public HostTransfer hostTransfer = new HostTransfer();

	/// <summary>The room's players in the match, in their order of joining.</summary>
	public List<PlayableEntity> activePlayers => PlayableEntity.PlayableEntities.Values.Where(e => e != null && e.IsAlive).ToList();

	public bool AmIHost() => PhotonNetwork.IsMasterClient;

	public PlayableEntity GetPlayerInfo(string playerId) => playerId != null && PlayableEntity.PlayableEntities.TryGetValue(playerId, out PlayableEntity entity) ? entity : null;

	public bool IsPlayerActive(string playerId) => this.activePlayers.Any(e => e.playerId == playerId);
}
