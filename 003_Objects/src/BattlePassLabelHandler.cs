/// <summary>The localization keys of the battle pass's titles.</summary>
public static class BattlePassLabelHandler
{
	/// <summary>The key of the season title of the pass (its yearly version), e.g. "BattlePass_Season_2".</summary>
	public static string GetTitleSeasonLocalization(FlightPass pass) => "BattlePass_Season_" + pass.Definition.YearVersion;
}
