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
		// This returns null, so a caller that sends or stores the result has to handle a missing
		// payload.
		return null;
	}

	// Token: 0x060023EA RID: 9194
	public void Deserialize(Dictionary<string, object> dict)
	{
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
