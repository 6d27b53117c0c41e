using System.Collections.Generic;
using System.Linq;
using Handlers.GameHandlers.PlayerHandlers;
using Photon.Pun;

/// <summary>The game's players: the local one, the host's, and all of them.</summary>
public static partial class Game
{
    /// <summary>The entity this client plays; null when there is none.</summary>
    public static PlayableEntity GetLocalPlayer() => PlayableEntity.Instance;

    /// <summary>
    /// The entity of the room's master client (the host); the local entity when this client is the
    /// master and no other entity is owned by it.
    /// </summary>
    public static PlayableEntity GetHostPlayer() =>
        GetAllPlayers().FirstOrDefault(p => p.PhotonView != null && p.PhotonView.Owner != null && p.PhotonView.Owner.IsMasterClient)
        ?? (PhotonNetwork.IsMasterClient ? GetLocalPlayer() : null);

    /// <summary>Every entity in play (players, NPCs and missing players alike).</summary>
    public static IEnumerable<PlayableEntity> GetAllPlayers() => PlayableEntity.PlayableEntities.Values.Where(p => p != null);
}
