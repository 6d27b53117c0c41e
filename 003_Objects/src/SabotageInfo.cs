using System;

// Token: 0x020005E5 RID: 1509
[global::System.Serializable]
public class SabotageInfo
{
	// Token: 0x06002404 RID: 9220
	public SabotageInfo()
	{
	}

	// Token: 0x0400299E RID: 10654
	public string sabotageId;

	// Token: 0x0400299F RID: 10655
	public bool useDoorCooldown;

	// Token: 0x040029A0 RID: 10656
	public bool useUnlinkedCooldown;

	// Token: 0x040029A1 RID: 10657
	public int sabotageDuration;

	// Token: 0x040029A2 RID: 10658
	public float sabotageCooldown;

	// Token: 0x040029A3 RID: 10659
	public float addAdditionalCooldownToOtherSabotages;

	// Token: 0x040029A4 RID: 10660
	public bool dependsOnTask;

	// Token: 0x040029A5 RID: 10661
	public bool doNotResetOnMeeting;
}
