namespace Objects;

public partial class RequestState
{
	/// <summary>
	/// How a service call ended, for the callers that compare outcomes (MainDataHandler): one shared
	/// instance per outcome, so they compare by reference; every outcome but SUCCESS is a fault.
	/// </summary>
	public static readonly RequestState SUCCESS = new RequestState { outcome = "SUCCESS" };
	public static readonly RequestState FAILED = new RequestState { isFaulted = true, outcome = "FAILED" };
	public static readonly RequestState ERROR = new RequestState { isFaulted = true, outcome = "ERROR" };
	public static readonly RequestState WAITING = new RequestState { isFaulted = true, outcome = "WAITING" };
	public static readonly RequestState PERMISSION = new RequestState { isFaulted = true, outcome = "PERMISSION" };
	public static readonly RequestState BANNED = new RequestState { isFaulted = true, outcome = "BANNED" };

	/// <summary>The outcome's name (SUCCESS, FAILED...), or null for a plain state.</summary>
	public string outcome;
}
