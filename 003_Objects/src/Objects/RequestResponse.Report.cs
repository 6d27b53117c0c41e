namespace Objects;

/// <summary>
/// The answer under the names the bug report reads: whether it succeeded and what came back.
/// </summary>
public partial class RequestResponse<T>
{
	public bool success => Success;

	public T response => data;
}
