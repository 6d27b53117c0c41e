namespace Objects;

public partial class RequestResponse<T>
{
	/// <summary>The HTTP request as the sign-in reports it: how it ended.</summary>
	public class CustomHttpRequest
	{
		public string result;
	}

	/// <summary>The answer's error code: its HTTP status.</summary>
	public int errorCode => status;

	/// <summary>The request as it ended (SUCCESS, FAILED...).</summary>
	public CustomHttpRequest GetCustomHttpRequest() => new CustomHttpRequest { result = outcome ?? (isFaulted ? "FAILED" : "SUCCESS") };
}
