using System;

namespace Objects;

/// <summary>
/// A request's failure thrown as an exception, as the account backend's calls report it: the
/// request's method, the backend's error code, its message and the case's details.
/// </summary>
public partial class RequestError : Exception
{
	public RequestMethod method;

	public ErrorCodes code;

	public MiniJSONObject caseInfo;

	public RequestError()
	{
	}

	public RequestError(RequestMethod method, ErrorCodes code, string message, MiniJSONObject caseInfo)
	{
		this.method = method;
		this.code = code;
		this.caseInfo = caseInfo;
		readableMessage = message;
		errorType = ErrorType.Message;
	}

	public override string Message => readableMessage ?? rawException?.Message ?? base.Message;
}
