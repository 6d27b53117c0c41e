using System;

// Token: 0x020005F2 RID: 1522
[Serializable]
public partial class SpectatorPlayerInfo
{
	// Token: 0x06002419 RID: 9241 RVA: 0x005399C0 File Offset: 0x005385C0
	public SpectatorPlayerInfo()
	{
	}

	// Token: 0x040029E5 RID: 10725
	public string playerId;

	// Token: 0x040029E6 RID: 10726
	public int teamId;

	// Token: 0x040029E7 RID: 10727
	public string roomName;

	// Token: 0x040029E8 RID: 10728
	public bool isGhost;

	// Token: 0x040029E9 RID: 10729
	public EDeathReason deathReason;

	// Token: 0x040029EA RID: 10730
	public bool isSpectating;

	// Token: 0x040029EB RID: 10731
	public bool isInVent;

	// Token: 0x040029EC RID: 10732
	public bool isInPelican;

	// Token: 0x040029ED RID: 10733
	public bool isCrow;

	// Token: 0x040029EE RID: 10734
	public bool IsMummy;

	// Token: 0x040029EF RID: 10735
	public bool isDroned;

	// Token: 0x040029F0 RID: 10736
	public bool isRaven;

	// Token: 0x040029F1 RID: 10737
	public byte morphType;

	// Token: 0x040029F2 RID: 10738
	public string morphTargetId;

	// Token: 0x040029F3 RID: 10739
	public short morphRole;
}
