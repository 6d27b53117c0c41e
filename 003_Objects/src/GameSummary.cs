/*
 * Converts a finished game's summary into nested dictionaries of plain values and back. Serialize
 * puts each player's fields in a dictionary of their own, inside an array under "playerSummaries".
 * Deserialize reads the same key names, so a key renamed on one side must be renamed on the other.
 */
using System;
using System.Collections.Generic;

// Token: 0x020005DA RID: 1498
[global::System.Serializable]
public class GameSummary
{
	// Token: 0x060023E8 RID: 9192
	public GameSummary()
	{
	}

	// Token: 0x060023E9 RID: 9193
	public Dictionary<string, object> Serialize()
	{
		// Plain values only (a player's summary is a dictionary of its own), as a network event carries them.
		var players = new Dictionary<string, object>[playerSummaries?.Length ?? 0];
		// A null playerSummaries gives a zero-length array, so this loop is skipped and an empty
		// array is written.
		for (int i = 0; i < players.Length; i++)
		{
			// Reached only when the length above is greater than zero, so playerSummaries is not
			// null here.
			PlayerSummary player = playerSummaries[i];
			players[i] = new Dictionary<string, object>
			{
				{ "actorId", player.actorId }, { "playerName", player.playerName }, { "roleType", player.roleType },
				{ "numberOfTasks", player.numberOfTasks }, { "numberOfKills", player.numberOfKills }, { "taskAward", player.taskAward },
				{ "killAward", player.killAward }, { "rabbitAward", player.rabbitAward }, { "aliveStatus", player.aliveStatus },
				{ "leftMidGame", player.leftMidGame }, { "clothesId", player.clothesId }, { "hatId", player.hatId },
				{ "eyesId", player.eyesId }, { "color", player.color }
			};
		}
		return new Dictionary<string, object>
		{
			{ "playerSummaries", players }, { "winningRole", winningRole }, { "gameMode", gameMode }, { "taskWin", taskWin }, { "matchId", matchId }
		};
	}

	// Token: 0x060023EA RID: 9194
	public void Deserialize(Dictionary<string, object> dict)
	{
		// Convert accepts any numeric type the transport hands back, such as a byte or long, not
		// only an int. A missing key throws.
		winningRole = Convert.ToInt32(dict["winningRole"]);
		gameMode = Convert.ToInt32(dict["gameMode"]);
		taskWin = Convert.ToBoolean(dict["taskWin"]);
		// A value that is not a string becomes null instead of throwing.
		matchId = dict["matchId"] as string;
		// The array that Serialize builds passes this cast, because an array of dictionaries is
		// also an object array.
		var players = (object[])dict["playerSummaries"];
		playerSummaries = new PlayerSummary[players.Length];
		for (int i = 0; i < players.Length; i++)
		{
			// Each element must be a dictionary holding every key read below, or the read throws.
			var player = (Dictionary<string, object>)players[i];
			playerSummaries[i] = new PlayerSummary
			{
				actorId = player["actorId"] as string, playerName = player["playerName"] as string,
				roleType = Convert.ToInt32(player["roleType"]), numberOfTasks = Convert.ToInt32(player["numberOfTasks"]),
				numberOfKills = Convert.ToInt32(player["numberOfKills"]), taskAward = Convert.ToBoolean(player["taskAward"]),
				killAward = Convert.ToBoolean(player["killAward"]), rabbitAward = Convert.ToBoolean(player["rabbitAward"]),
				aliveStatus = Convert.ToBoolean(player["aliveStatus"]), leftMidGame = Convert.ToBoolean(player["leftMidGame"]),
				clothesId = player["clothesId"] as string, hatId = player["hatId"] as string,
				eyesId = player["eyesId"] as string, color = Convert.ToInt32(player["color"])
			};
		}
	}

	// Token: 0x040028EF RID: 10479
	public PlayerSummary[] playerSummaries;

	// Token: 0x040028F0 RID: 10480
	public int winningRole;

	// Token: 0x040028F1 RID: 10481
	public int gameMode;

	// Token: 0x040028F2 RID: 10482
	public bool taskWin;

	// Token: 0x040028F3 RID: 10483
	public string matchId;
}
