/// <summary>What a task panel is doing, as its events tell.</summary>
public enum PanelStatus
{
	Idle,
	Busy
}
