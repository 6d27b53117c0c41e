namespace Objects;

public partial class RequestResponse<T>
{
	/// <summary>The payload, under the name the service callers use.</summary>
	public T body { get => data; set => data = value; }

	/// <summary>How the call ended: one of RequestState's outcomes.</summary>
	public RequestState requestState;
}
