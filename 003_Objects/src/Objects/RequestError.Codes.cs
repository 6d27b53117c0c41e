namespace Objects;

public partial class RequestError
{
	/// <summary>The service's error code (0 when there is none).</summary>
	public int ErrorCode;

	/// <summary>The service's details of the error (for a suspension: "days|time").</summary>
	public string ExceptionDetail;
}
