using System;
using System.Collections.Generic;

// Token: 0x020005F5 RID: 1525
[Serializable]
public partial class TaskFarmingData
{
	// Token: 0x06002420 RID: 9248 RVA: 0x005399C0 File Offset: 0x005385C0
	public TaskFarmingData()
	{
	}

	// Token: 0x06002421 RID: 9249 RVA: 0x00757CA0 File Offset: 0x007568A0
	public TaskFarmingData(Dictionary<byte, int> dict)
	{
		// Both keys must be present, or the dictionary indexer throws KeyNotFoundException.
		this.tasksCompleted = dict[TaskFarmingData.TasksCompletedKey];
		this.timeCompletedSeconds = dict[TaskFarmingData.TimeCompletedSecondsKey];
	}

	// Token: 0x06002422 RID: 9250 RVA: 0x00757D20 File Offset: 0x00756920
	public TaskFarmingData(TaskFarmingData taskFarmingData)
	{
		// Copies only the two counters, and the source must not be null.
		this.tasksCompleted = taskFarmingData.tasksCompleted;
		this.timeCompletedSeconds = taskFarmingData.timeCompletedSeconds;
	}

	// Token: 0x06002423 RID: 9251 RVA: 0x00757BF0 File Offset: 0x007567F0
	public Dictionary<byte, int> Serialize()
	{
		Dictionary<byte, int> dictionary = new Dictionary<byte, int>();
		// Writes the same two keys the dictionary constructor reads, so the two stay round-trip
		// compatible.
		dictionary[TaskFarmingData.TasksCompletedKey] = this.tasksCompleted;
		dictionary[TaskFarmingData.TimeCompletedSecondsKey] = this.timeCompletedSeconds;
		return dictionary;
	}

	// The serialized dictionary's keys.
	private const byte TasksCompletedKey = 0;
	private const byte TimeCompletedSecondsKey = 1;

	// Token: 0x040029FC RID: 10748
	public int tasksCompleted;

	// Token: 0x040029FD RID: 10749
	public int timeCompletedSeconds;
}
