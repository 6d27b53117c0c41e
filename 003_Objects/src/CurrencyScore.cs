using System;

// Token: 0x020005E7 RID: 1511
[global::System.Serializable]
public class CurrencyScore
{
	// Token: 0x0600240A RID: 9226
	public CurrencyScore()
	{
	}

	// Token: 0x0600240B RID: 9227
	public int GetTotal()
	{
		// This returns 0 whatever sessionScore, petBonuses and bounty hold.
		return 0;
	}

	// Token: 0x040029A7 RID: 10663
	public int sessionScore;

	// Token: 0x040029A8 RID: 10664
	public int petBonuses;

	// Token: 0x040029A9 RID: 10665
	public int bounty;
}
