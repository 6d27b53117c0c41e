// Token: 0x020005EC RID: 1516
public class BaseCard
{
	// Token: 0x06002410 RID: 9232 RVA: 0x005399C0 File Offset: 0x005385C0
	public BaseCard()
	{
	}

	// Token: 0x040029BF RID: 10687
	public int ID;

	// Token: 0x040029C0 RID: 10688
	public int GroupId;

	// Token: 0x040029C1 RID: 10689
	public int Value;
}
