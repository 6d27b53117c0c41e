/// <summary>
/// A value kept in step between clients, read and written through Value.
/// </summary>
public class SyncedValue<T>
{
	public T Value;

	public SyncedValue(T _value = default)
	{
		this.Value = _value;
	}
}
