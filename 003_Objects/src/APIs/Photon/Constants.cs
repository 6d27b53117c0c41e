using Objects;

namespace APIs.Photon
{
	/// <summary>
	/// The keys PhotonAPI writes and reads on rooms and players, and the signed-in account's data.
	/// </summary>
	public static class Constants
	{
		public static class RoomPropertyKeys
		{
			public const string HostName = "HostName", Region = "Region", RoomType = "RoomType", VoiceChat = "VoiceChat",
				IsFirstGame = "IsFirstGame", Gamemode = "Gamemode", Language = "Language", LevelGate = "LevelGate", Mature = "Mature",
				StreamerMode = "StreamerMode", GameId = "GameId", HangingOutInfo = "HangingOutInfo";
			// The same properties the main manager reads.
			public const string Map = RoomInfoKeys.SELECTED_MAP, SpectatorsDisabled = RoomInfoKeys.SPECTATORS_DISABLED;
			// The room's state (0 while it is open in its lobby), in the SQL lobby's first filterable slot, as the lobby's queries read it.
			public const string RoomState = "C0";
		}

		public static class PlayerPropertyKeys
		{
			public const string Ping = "Ping", SignInEmail = "SignInEmail";
		}

		public static class UserData
		{
			/// <summary>The signed-in account's email.</summary>
			public static string Email;
		}
	}
}
