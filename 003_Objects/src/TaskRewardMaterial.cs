using System;

// Token: 0x020005F7 RID: 1527
[Serializable]
public class TaskRewardMaterial
{
	// Token: 0x06002426 RID: 9254 RVA: 0x00747CB0 File Offset: 0x007468B0
	public TaskRewardMaterial(string id = "", long value = 0L)
	{
		// Defaults give an empty id with value zero.
		this.Id = id;
		this.Value = value;
	}

	// Token: 0x04002A1C RID: 10780
	public string Id;

	// Token: 0x04002A1D RID: 10781
	public long Value;
}
