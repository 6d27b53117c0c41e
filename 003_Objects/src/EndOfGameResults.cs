/*
 * Serializable end-of-game outcome: wallet and pet usage flags, the achievement result, offers
 * keyed by string and auto-grant results.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EndOfGameResults
{
	public EndOfGameResults()
	{
	}

	public bool walletResult;

	public EndOfGameAchievementResult achievementResult;

	public bool petUsageResult;

	public Dictionary<string, PlayerOffer> progLvOfferResponses;

	public FlightAutoClaimResult[] autoGrantResults;
}
