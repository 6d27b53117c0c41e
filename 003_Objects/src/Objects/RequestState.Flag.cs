namespace Objects;

/// <summary>A state made from a success flag (and what came with it), and the failure given by default.</summary>
public partial class RequestState
{
	public RequestState()
	{
	}

	public RequestState(bool succeeded)
	{
		isFaulted = !succeeded;
	}

	/// <summary>The state of the flag; the answer's text (if any) becomes its message.</summary>
	public RequestState(bool succeeded, object response) : this(succeeded)
	{
		message = response as string ?? response?.ToString();
	}

	public static RequestState defaultResponse => new RequestState(false);
}
