using ClawMachine;

/// <summary>A quest-log update: a machine's front panel changed (it was unlocked).</summary>
public class LogQuestUpdateEvent
{
	public readonly FrontPanelData Data;

	public LogQuestUpdateEvent(FrontPanelData data)
	{
		Data = data;
	}
}
