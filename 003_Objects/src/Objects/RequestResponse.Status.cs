namespace Objects;

public partial class RequestResponse<T>
{
	/// <summary>The answer's HTTP status (0 when no server answered).</summary>
	public int status;

	/// <summary>The answer's result code ("OK", or the error it ended with).</summary>
	public string code;
}
