/// <summary>
/// Shared constant arrays: FLOAT_ARRAY[i] is i (seconds, distances...) for i up to 100.
/// </summary>
public static class GameArrays
{
    public static readonly float[] FLOAT_ARRAY = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, 101), i => (float)i));
}
