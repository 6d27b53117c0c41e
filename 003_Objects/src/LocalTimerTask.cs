using System;

// Token: 0x020005F8 RID: 1528
[Serializable]
public class LocalTimerTask
{
	// Token: 0x06002427 RID: 9255 RVA: 0x0074D5B0 File Offset: 0x0074C1B0
	public LocalTimerTask(string id, float time)
	{
		// The start time is stored as given. No unit or clock is enforced here.
		this.taskId = id;
		this.startTime = time;
	}

	// Token: 0x04002A1E RID: 10782
	public string taskId;

	// Token: 0x04002A1F RID: 10783
	public float startTime;
}
