using Objects;

public partial class FlightAutoClaimResult
{
	/// <summary>The rewards the auto claim gave.</summary>
	public UserUnlockableGGDResponse[] given = new UserUnlockableGGDResponse[0];
	/// <summary>The rewards it left unclaimed.</summary>
	public UserUnlockableGGDResponse[] unclaimed = new UserUnlockableGGDResponse[0];
}
