/// <summary>The localization keys of a flight pass tab's labels.</summary>
public static class FlightPassLabelHandler
{
	public enum TabSubtitle
	{
		CURRENT,
		COMPLETED
	}

	public enum Label
	{
		OPTION_1,
		OPTION_2,
		OPTION_3,
		OPTION_4
	}

	/// <summary>The key of the pass's name under the subtitle, e.g. "FlightPass_summer_CURRENT".</summary>
	public static string GetNameLocalization(FlightPass pass, TabSubtitle subtitle) => "FlightPass_" + pass.Id + "_" + subtitle;
}
