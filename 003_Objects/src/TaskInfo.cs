using System;
using UnityEngine;

// Token: 0x020005F6 RID: 1526
[Serializable]
public class TaskInfo
{
	// Token: 0x06002424 RID: 9252 RVA: 0x00757D60 File Offset: 0x00756960
	public bool IsTaskActive()
	{
		// A zero start or a zero end means no window, so the task counts as always active.
		// Otherwise both bounds are inclusive and compared as UTC DateTime ticks, so stored dates
		// must use ticks, not Unix time.
		return this.eventTaskStartDate == 0L || this.eventTaskEndDate == 0L || (this.eventTaskStartDate <= DateTime.UtcNow.Ticks && this.eventTaskEndDate >= DateTime.UtcNow.Ticks);
	}

	// Token: 0x06002425 RID: 9253 RVA: 0x005399C0 File Offset: 0x005385C0
	public TaskInfo()
	{
	}

	// Token: 0x040029FE RID: 10750
	public string taskId;

	// Token: 0x040029FF RID: 10751
	public Vector3 taskAnchorPos;

	// Token: 0x04002A00 RID: 10752
	public string taskDisplayName;

	// Token: 0x04002A01 RID: 10753
	public bool taskObjectIsNull;

	// Token: 0x04002A02 RID: 10754
	public int currentContinuationIndex;

	// Token: 0x04002A03 RID: 10755
	public int continuationIndex;

	// Token: 0x04002A04 RID: 10756
	public string taskContinuation;

	// Token: 0x04002A05 RID: 10757
	public bool isRandomlyAssignable;

	// Token: 0x04002A06 RID: 10758
	public bool hasToBeAssigned;

	// Token: 0x04002A07 RID: 10759
	public bool notEligibleForFakeTask;

	// Token: 0x04002A08 RID: 10760
	public bool isSabotage;

	// Token: 0x04002A09 RID: 10761
	public bool dontCountAsCompletedTask;

	// Token: 0x04002A0A RID: 10762
	public bool dontReplenishWhenCompleted;

	// Token: 0x04002A0B RID: 10763
	public int[] taskDuplicateType;

	// Token: 0x04002A0C RID: 10764
	public float sabotageTime;

	// Token: 0x04002A0D RID: 10765
	public bool hasTaskCompletionCallback;

	// Token: 0x04002A0E RID: 10766
	public bool isCallbackVisual;

	// Token: 0x04002A0F RID: 10767
	public bool isTaskShared;

	// Token: 0x04002A10 RID: 10768
	public bool globalTask;

	// Token: 0x04002A11 RID: 10769
	public bool isTaskCompletionCallbackAlsoRemote;

	// Token: 0x04002A12 RID: 10770
	public bool hasSecondaryTaskObject;

	// Token: 0x04002A13 RID: 10771
	public bool isImpostorTask;

	// Token: 0x04002A14 RID: 10772
	public int[] excludeFromSabotageConfigurations;

	// Token: 0x04002A15 RID: 10773
	public bool destroyAfterCompletion;

	// Token: 0x04002A16 RID: 10774
	public int[] validAchievements;

	// Token: 0x04002A17 RID: 10775
	public bool awardAchievementsOnCompletion;

	// Token: 0x04002A18 RID: 10776
	public bool hasLocalTimer;

	// Token: 0x04002A19 RID: 10777
	public bool isEventTask;

	// Token: 0x04002A1A RID: 10778
	public long eventTaskStartDate;

	// Token: 0x04002A1B RID: 10779
	public long eventTaskEndDate;
}
