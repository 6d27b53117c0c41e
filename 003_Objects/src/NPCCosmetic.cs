using System;

// Token: 0x020005D4 RID: 1492
[global::System.Serializable]
public class NPCCosmetic
{
	// Token: 0x060023DB RID: 9179
	public NPCCosmetic()
	{
	}

	// Token: 0x060023DC RID: 9180
	public NPCCosmetic(int c, string clothes, string hat, string eyes)
	{
	}

	// Token: 0x040028D2 RID: 10450
	public int color;

	// Token: 0x040028D3 RID: 10451
	public string clothesId;

	// Token: 0x040028D4 RID: 10452
	public string hatId;

	// Token: 0x040028D5 RID: 10453
	public string eyesId;
}
