namespace Objects;

public partial class RequestResponse<T>
{
	/// <summary>
	/// An answer by its HTTP status: 2xx is SUCCESS, no answer (0) no internet, 401 an expired
	/// session, anything else a bad request.
	/// </summary>
	public RequestResponse(int httpStatus, T data)
		: this(httpStatus switch
		{
			>= 200 and < 300 => EApiResponse.SUCCESS,
			0 => EApiResponse.FAILURE_NO_INTERNET,
			401 => EApiResponse.FAILURE_TOKEN_EXPIRED,
			_ => EApiResponse.FAILURE_BAD_REQUEST
		}, data)
	{
	}
}
