namespace Objects;

public partial class RequestResponse<T>
{
	/// <summary>The answer's payload.</summary>
	public T result { get => data; set => data = value; }

	/// <summary>Whether the request failed.</summary>
	public bool isError { get => isFaulted; set => isFaulted = value; }
}
