using System;

// Token: 0x020005F1 RID: 1521
[Serializable]
public partial class SpectatorInitPlayerInfo
{
	// Token: 0x06002418 RID: 9240 RVA: 0x005399C0 File Offset: 0x005385C0
	public SpectatorInitPlayerInfo()
	{
	}

	// Token: 0x040029D6 RID: 10710
	public string playerId;

	// Token: 0x040029D7 RID: 10711
	public string playerName;

	// Token: 0x040029D8 RID: 10712
	public int roleId;

	// Token: 0x040029D9 RID: 10713
	public bool isGhost;

	// Token: 0x040029DA RID: 10714
	public int colorId;

	// Token: 0x040029DB RID: 10715
	public int teamId;

	// Token: 0x040029DC RID: 10716
	public string hatId;

	// Token: 0x040029DD RID: 10717
	public string clothesId;

	// Token: 0x040029DE RID: 10718
	public string eyesId;

	// Token: 0x040029DF RID: 10719
	public string fartId;

	// Token: 0x040029E0 RID: 10720
	public string petId;

	// Token: 0x040029E1 RID: 10721
	public string stingerId;

	// Token: 0x040029E2 RID: 10722
	public string bannerId;

	// Token: 0x040029E3 RID: 10723
	public string cardId;

	// Token: 0x040029E4 RID: 10724
	public bool isVoiceBanned;
}
