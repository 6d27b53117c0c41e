using System;
using System.Collections.Generic;
using Utilities;

public partial class FlightPassConfig
{
	/// <summary>The current, next and last flight passes: a title and the pass's levels.</summary>
	public string currentTitle;
	public FlightPass[] current;
	public string nextTitle;
	public FlightPass[] next;
	public string lastTitle;
	public FlightPass[] last;

	/// <summary>The passes as loaded (rewards by level), set by MainDataHandler.LoadFlightPasses.</summary>
	public ActiveFlightPass currentFlightPass;
	public ActiveFlightPass nextFlightPass;
	public ActiveFlightPass lastFlightPass;

	/// <summary>
	/// A loaded flight pass: its end, who may use it, and its rewards by level and by restriction.
	/// </summary>
	[Serializable]
	public class ActiveFlightPass
	{
		public long utcEndTime;
		public FlightPassRestriction restriction;
		public SerializableDictionary<int, List<FlightPassReward>> claimableLevelToRewardsMap;
		public SerializableDictionary<int, List<FlightPassReward>> claimablePremiumLevelToRewardsMap;
		public SerializableDictionary<FlightPassRestriction, List<FlightPassReward>> typeToClaimablesMap;
	}
}
