namespace Objects;

/// <summary>
/// The error as the error panel shows it: its title and text, the developer's message, the
/// incident it was filed under and whether it is critical.
/// </summary>
public partial class RequestError
{
	public string errorTitle = "Error";

	public string errorMessage => readableMessage ?? Message;

	/// <summary>What the player is told to do about it.</summary>
	public string errorAction = "Okay";

	public string developerErrorMessage => rawException?.Message ?? ExceptionDetail;

	public string incidentId;

	public bool hasCriticalError;
}
