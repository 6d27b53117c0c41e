namespace Objects;

public partial class RequestResponse<T>
{
	/// <summary>The backend's error body, when the request failed with one.</summary>
	public RequestErrorObject ErrorObject;
}
