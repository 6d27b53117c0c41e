/*
 * Body of a blocked-players reply, holding the block list as an array.
 */
using System;

namespace Objects;

[Serializable]
public class GetBlockedPlayersBody
{
	public BlockedPlayer[] blockList;
}
