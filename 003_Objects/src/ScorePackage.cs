using System;
using UnityEngine;

// Token: 0x020005E8 RID: 1512
[Serializable]
public class ScorePackage
{
	// Token: 0x0600240C RID: 9228 RVA: 0x00756650 File Offset: 0x00755250
	public ScorePackage()
	{
	}

	// Token: 0x0600240D RID: 9229 RVA: 0x007566C0 File Offset: 0x007552C0
	public ScorePackage(object[] data)
	{
		// The payload is read by fixed index, not in field order: slots 0 to 8 and 10 to 12 are
		// read, slot 9 never is. Reordering the sender's array breaks every cast below.
		this.currencyPackage = new CurrencyScorePackage((object[])data[0]);
		// The modifier is sent as an int scaled by 1000, so 1250 becomes 1.25f.
		this.globalModifier = (float)((int)data[1]) / 1000f;
		this.globalModifierXP = (int)data[2];
		this.isShortGame = (bool)data[10];
		this.gameType = (int)data[11];
		this.xpPrevious = (long)data[12];
		this.xpBase = (int)data[3];
		this.xpTaskBoost = (int)data[4];
		this.xpPaidBoost = (int)data[5];
		this.xpWTS = (int)data[6];
		// The total is summed from the raw values before each part is clamped, so a negative part
		// lowers xpGained. For example, base 100 and WTS -30 give 70, while xpWTS itself becomes
		// 0.
		int a = this.xpBase + this.xpTaskBoost + this.xpPaidBoost + this.xpWTS;
		this.xpGained = Mathf.Max(0, a);
		this.xpBase = Mathf.Max(0, this.xpBase);
		this.xpWTS = Mathf.Max(0, this.xpWTS);
		this.xpPaidBoost = Mathf.Max(0, this.xpPaidBoost);
		this.xpTaskBoost = Mathf.Max(0, this.xpTaskBoost);
		this.startingMiles = (int)data[7];
		this.earnedMiles = (int)data[8];
		// The XP modifier stays an int here but is handed on as a float divided by 1000.
		this.currencyPackage.globalModifierXP = (float)this.globalModifierXP / 1000f;
		this.currencyPackage.xp = this.xpGained;
	}

	// Token: 0x040029AA RID: 10666
	public CurrencyScorePackage currencyPackage;

	// Token: 0x040029AB RID: 10667
	public float globalModifier;

	// Token: 0x040029AC RID: 10668
	public int globalModifierXP;

	// Token: 0x040029AD RID: 10669
	public bool isShortGame;

	// Token: 0x040029AE RID: 10670
	public int gameType;

	// Token: 0x040029AF RID: 10671
	public long xpPrevious;

	// Token: 0x040029B0 RID: 10672
	public int xpBase;

	// Token: 0x040029B1 RID: 10673
	public int xpTaskBoost;

	// Token: 0x040029B2 RID: 10674
	public int xpPaidBoost;

	// Token: 0x040029B3 RID: 10675
	public int xpWTS;

	// Token: 0x040029B4 RID: 10676
	public int xpGained;

	// Token: 0x040029B5 RID: 10677
	public int startingMiles;

	// Token: 0x040029B6 RID: 10678
	public int earnedMiles;
}
