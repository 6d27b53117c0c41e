namespace Objects;

public partial class RequestResponse<T>
{
	/// <summary>Whether the request went through (the transport did not fail).</summary>
	public bool completedSuccessfully => !isFaulted;
}
