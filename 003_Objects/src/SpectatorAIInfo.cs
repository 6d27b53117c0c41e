using System;

// Token: 0x020005F0 RID: 1520
[Serializable]
public class SpectatorAIInfo
{
	// Token: 0x06002417 RID: 9239 RVA: 0x005399C0 File Offset: 0x005385C0
	public SpectatorAIInfo()
	{
	}

	// Token: 0x040029CE RID: 10702
	public AIEntityData data;

	// Token: 0x040029CF RID: 10703
	public float posX;

	// Token: 0x040029D0 RID: 10704
	public float posY;

	// Token: 0x040029D1 RID: 10705
	public float speed;

	// Token: 0x040029D2 RID: 10706
	public bool canBeSpectate;

	// Token: 0x040029D3 RID: 10707
	public byte despawnEffect;

	// Token: 0x040029D4 RID: 10708
	public AIEntityPropertiesData properties;

	// Token: 0x040029D5 RID: 10709
	public CosmeticsData cosmetics;
}
