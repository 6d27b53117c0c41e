// Token: 0x020005EA RID: 1514
public class FirstGameCard : BaseCard
{
	// Token: 0x0600240E RID: 9230 RVA: 0x00748670 File Offset: 0x00747270
	public FirstGameCard(int id, int groupId, int value)
	{
		this.ID = id;
		this.GroupId = groupId;
		this.Value = value;
	}

	// Token: 0x0600240F RID: 9231 RVA: 0x005F93F0 File Offset: 0x005F7FF0
	public FirstCardGameGroup GetSuit()
	{
		// Always returns TRIANGLE, whatever GroupId the card was built with.
		return FirstCardGameGroup.TRIANGLE;
	}
}
