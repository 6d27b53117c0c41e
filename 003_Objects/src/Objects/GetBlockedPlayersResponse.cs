/*
 * Backend response whose body field holds the blocked-players body.
 */
using System;

namespace Objects;

[Serializable]
public class GetBlockedPlayersResponse : BackendResponse
{
	public GetBlockedPlayersBody body;
}
