using System;

// Token: 0x020005DB RID: 1499
[global::System.Serializable]
public class PlayerSummary
{
	// Token: 0x060023EB RID: 9195
	public PlayerSummary()
	{
	}

	// Token: 0x040028F4 RID: 10484
	public string actorId;

	// Token: 0x040028F5 RID: 10485
	public string playerName;

	// Token: 0x040028F6 RID: 10486
	public int roleType;

	// Token: 0x040028F7 RID: 10487
	public int numberOfTasks;

	// Token: 0x040028F8 RID: 10488
	public int numberOfKills;

	// Token: 0x040028F9 RID: 10489
	public bool taskAward;

	// Token: 0x040028FA RID: 10490
	public bool killAward;

	// Token: 0x040028FB RID: 10491
	public bool rabbitAward;

	// Token: 0x040028FC RID: 10492
	public bool aliveStatus;

	// Token: 0x040028FD RID: 10493
	public bool leftMidGame;

	// Token: 0x040028FE RID: 10494
	public string clothesId;

	// Token: 0x040028FF RID: 10495
	public string hatId;

	// Token: 0x04002900 RID: 10496
	public string eyesId;

	// Token: 0x04002901 RID: 10497
	public int color;
}
