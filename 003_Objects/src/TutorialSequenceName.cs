/// <summary>The tutorials the HUD can start, by name.</summary>
public enum TutorialSequenceName
{
	BattlePassFirst,
	DailyFlightPoints
}
