/*
 * Describes a failed request either by its raw exception or by a readable message, as errorType
 * says.
 */
using System;

namespace Objects;

[Serializable]
public partial class RequestError
{
	public enum ErrorType
	{
		Exception,
		Message
	}

	public Exception rawException;

	public string readableMessage;

	public ErrorType errorType;

	public void SetReadableMessage(string message)
	{
		readableMessage = message;
	}
}
