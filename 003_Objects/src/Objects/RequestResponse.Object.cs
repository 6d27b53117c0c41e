namespace Objects;

public partial class RequestResponse<T>
{
	/// <summary>The answer read from the backend.</summary>
	public T Object => data;

	public override string ToString() => (requestState?.outcome ?? (isFaulted ? "FAILED" : "SUCCESS")) + " " + dataAsText;
}
