using System;
using Photon.Pun;

/// <summary>
/// The match's world: whether it runs, the events of its start and end, and whether this client is its
/// authority (the room's master client).
/// </summary>
public class World
{
	public bool isActive;

	/// <summary>Raised when the match starts, and with true when it starts as the game shuts down.</summary>
	public event Action<bool> OnMatchInit;

	public event Action OnMatchEnd;

	public static bool IsAuthority => PhotonNetwork.IsMasterClient;

	public void InitMatch(bool isShuttingDown = false) => this.OnMatchInit?.Invoke(isShuttingDown);

	public void EndMatch() => this.OnMatchEnd?.Invoke();
}
