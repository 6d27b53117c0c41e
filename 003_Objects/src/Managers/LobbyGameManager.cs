using System;

namespace Managers
{
	/// <summary>
	/// The game played in the lobby's room: its id, made when first asked for, tags the room.
	/// </summary>
	public class LobbyGameManager : Singleton<LobbyGameManager>
	{
		private string gameId;

		public string GetGameId() => gameId ??= Guid.NewGuid().ToString("N");
	}
}
