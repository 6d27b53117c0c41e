namespace Objects;

/// <summary>A response made from a success flag and its data (and a message and status), and the failure given by default.</summary>
public partial class RequestResponse<T>
{
	public RequestResponse(bool succeeded, T data)
	{
		isFaulted = !succeeded;
		this.data = data;
	}

	public RequestResponse(bool succeeded, T data, string message, int status) : this(succeeded, data)
	{
		this.message = message;
		this.status = status;
	}

	public static new RequestResponse<T> defaultResponse => new RequestResponse<T>(false, default(T));
}
