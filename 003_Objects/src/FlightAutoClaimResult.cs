/*
 * Serializable record, per uid, of auto-claimed flight config ids, LoginBonusDeposit deposits and
 * unlockable ids.
 */
using System;
using Objects;

[Serializable]
public partial class FlightAutoClaimResult
{
	public FlightAutoClaimResult()
	{
	}

	public string uid;

	public string[] autoClaimedConfigIds;

	public LoginBonusDeposit[] deposits;

	public string[] unlockableIds;
}
