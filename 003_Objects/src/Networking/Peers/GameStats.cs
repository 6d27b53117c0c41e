/*
 * Holds six matchmaking counters for one lobby-stats query, unpacked from an int array in a Photon
 * operation response. It also adds waiting and playing players into a total and offers two text
 * forms with the same layout.
 */
using System.Text;
using ExitGames.Client.Photon;

namespace Networking.Peers
{
	public struct GameStats
	{
		public int RoomsOpen;
		public int RoomsClosed;
		public int PlayersWaiting;
		public int PlayersPlaying;
		public int PlayersActivity;
		public int PlayersActivityHistorical;

		public GameStats(OperationResponse info, byte index)
		{
			RoomsOpen = 0;
			RoomsClosed = 0;
			PlayersWaiting = 0;
			PlayersPlaying = 0;
			PlayersActivity = 0;
			PlayersActivityHistorical = 0;

			// The array comes from the response parameter whose key equals index. A null response,
			// a missing or non-int[] value, or fewer than six entries leaves every counter at
			// zero. Example: values {3,1,10,20,5,40} give RoomsOpen 3, PlayersPlaying 20 and
			// PlayersActivityHistorical 40.
			int[] values = info?[index] as int[];
			if (values == null || values.Length < 6)
			{
				return;
			}

			RoomsOpen = values[0];
			RoomsClosed = values[1];
			PlayersWaiting = values[2];
			PlayersPlaying = values[3];
			PlayersActivity = values[4];
			PlayersActivityHistorical = values[5];
		}

		public readonly int PlayersTotal => PlayersWaiting + PlayersPlaying;

		public readonly string ToString(StringBuilder builder)
		{
			if (builder == null) return base.ToString();
			// Clears the caller's builder first so it can be reused across calls; whatever it held
			// before is lost.
			builder.Length = 0;
			builder.Append("RoomsOpen:");
			builder.Append(RoomsOpen);
			builder.Append(",");
			builder.Append("RoomsClosed:");
			builder.Append(RoomsClosed);
			builder.Append(",");
			builder.Append("PlayersWaiting:");
			builder.Append(PlayersWaiting);
			builder.Append(",");
			builder.Append("PlayersPlaying:");
			builder.Append(PlayersPlaying);
			builder.Append(",");
			builder.Append("PlayersActivity:");
			builder.Append(PlayersActivity);
			builder.Append(",");
			builder.Append("PlayersActivityHistorical:");
			builder.Append(PlayersActivityHistorical);
			return builder.ToString();
		}

		public readonly override string ToString()
		{
			return "RoomsOpen:" + RoomsOpen + "," +
				"RoomsClosed:" + RoomsClosed + "," +
				"PlayersWaiting:" + PlayersWaiting + "," +
				"PlayersPlaying:" + PlayersPlaying + "," +
				"PlayersActivity:" + PlayersActivity + "," +
				"PlayersActivityHistorical:" + PlayersActivityHistorical;
		}
	}
}
