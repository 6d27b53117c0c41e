using System;
using Assets.CoreScripts;

// Token: 0x020005FA RID: 1530
[Serializable]
public class TimerInfo
{
	// Token: 0x17000305 RID: 773
	// (get) Token: 0x06002429 RID: 9257 RVA: 0x00758290 File Offset: 0x00756E90
	public float ApproxValueInSeconds
	{
		get
		{
			if (this.isRunning)
			{
				// Elapsed time is measured in whole seconds from the last update, so the remaining
				// value moves in one-second steps and is not clamped at zero.
				float intervalInSeconds = this.GetIntervalInSeconds((long)this.lastUpdateTimeInSeconds);
				return this.currentValue - intervalInSeconds;
			}
			return this.currentValue;
		}
	}

	// Token: 0x17000306 RID: 774
	// (get) Token: 0x0600242A RID: 9258 RVA: 0x007581D0 File Offset: 0x00756DD0
	public float ApproxValueInMilliseconds
	{
		get
		{
			if (this.isRunning)
			{
				// The remaining value in seconds is converted to milliseconds.
				float intervalInSeconds = this.GetIntervalInSeconds((long)this.lastUpdateTimeInSeconds);
				return (this.currentValue - intervalInSeconds) * 1000f;
			}
			return this.currentValue * 1000f;
		}
	}

	// Token: 0x0600242B RID: 9259 RVA: 0x007581A0 File Offset: 0x00756DA0
	public TimerInfo(bool offline = false)
	{
		if (offline && NetworkManager.Instance != null)
		{
			NetworkManager.Instance.GetServerTimeInMS();
		}
	}

	// Token: 0x0600242C RID: 9260 RVA: 0x00757E60 File Offset: 0x00756A60
	public float GetValue()
	{
		if (this.isRunning)
		{
			long startTimeInSeconds = (long)this.lastUpdateTimeInSeconds;
			double elapsedSeconds = this.GetIntervalInSeconds(startTimeInSeconds);
			// Clamped so a running timer never reports below zero.
			return Math.Max(0f, this.currentValue - (float)elapsedSeconds);
		}
		return this.currentValue;
	}

	// Token: 0x0600242D RID: 9261 RVA: 0x007580D0 File Offset: 0x00756CD0
	public void UpdateValue(float value, bool running)
	{
		this.currentValue = value;
		this.isRunning = running;
		if (GameFlowManager.Instance == null || NetworkManager.Instance == null)
		{
			// Without both managers the reference time is zero, so later elapsed-time calculations
			// count no elapsed time.
			this.serverTimeInMilliseconds = 0;
		}
		else
		{
			this.serverTimeInMilliseconds = NetworkManager.Instance.GetServerTimeInMS();
		}
		// Integer division drops the milliseconds, so 12345 ms becomes 12 s.
		this.lastUpdateTimeInSeconds = this.serverTimeInMilliseconds / 1000;
	}

	// Token: 0x0600242E RID: 9262 RVA: 0x00757F50 File Offset: 0x00756B50
	public void ReduceValue(float value)
	{
		// Called without a null check on NetworkManager.Instance, so it throws when that manager
		// is absent. Negative server times are treated as zero.
		int nowInMilliseconds = Math.Max(0, NetworkManager.Instance.GetServerTimeInMS());
		// Time elapsed since the last update of a running timer is removed first, then the requested amount. The
		// result is clamped at zero before the reference time is reset.
		if (this.isRunning && this.serverTimeInMilliseconds != 0)
		{
			this.currentValue -= (float)(nowInMilliseconds - this.serverTimeInMilliseconds) / 1000f;
		}
		this.currentValue -= value;
		this.currentValue = Math.Max(this.currentValue, 0f);
		if (GameFlowManager.Instance == null || NetworkManager.Instance == null)
		{
			this.serverTimeInMilliseconds = 0;
		}
		else
		{
			this.serverTimeInMilliseconds = NetworkManager.Instance.GetServerTimeInMS();
		}
		this.lastUpdateTimeInSeconds = this.serverTimeInMilliseconds / 1000;
	}

	// Token: 0x0600242F RID: 9263 RVA: 0x00757DA0 File Offset: 0x007569A0
	private float GetIntervalInSeconds(long startTimeInSeconds)
	{
		// Compares current server time with a value derived from server time. Math.Abs hides
		// ordering, so any clock offset counts as elapsed time in either direction.
		if (startTimeInSeconds == 0L || NetworkManager.Instance == null)
		{
			return 0f;
		}
		long nowInSeconds = (long)NetworkManager.Instance.GetServerTimeInMS() / 1000L;
		return (float)Math.Abs(nowInSeconds - startTimeInSeconds);
	}

	/// <summary>
	/// A shared timer's start in room time (ms), the time it spent paused and the server clock's offset
	/// (both ms), as TimerManager keeps them.
	/// </summary>
	public TimerInfo(double timestamp, float pausedTimeElapsed, float serverOffset)
	{
		this.timestamp = timestamp;
		this.pausedTimeElapsed = pausedTimeElapsed;
		this.serverOffset = serverOffset;
	}

	/// <summary>
	/// The start pushed back by the time spent paused, on the server clock: room time minus it is the
	/// running time.
	/// </summary>
	public long GetUnpausedStartTimestamp()
	{
		return (long)(this.timestamp + this.pausedTimeElapsed + this.serverOffset);
	}

	public double timestamp;

	public float pausedTimeElapsed;

	public float serverOffset;

	// Token: 0x04002A25 RID: 10789
	public bool isRunning;

	// Token: 0x04002A26 RID: 10790
	public float currentValue;

	// Token: 0x04002A27 RID: 10791
	public int lastUpdateTimeInSeconds;

	// Token: 0x04002A28 RID: 10792
	public int serverTimeInMilliseconds;
}
