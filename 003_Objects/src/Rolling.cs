/// <summary>The paint colours in their rolling order: after the last one the first comes again.</summary>
public static class Rolling
{
    public const int FIRST = 1;

    public const int LAST = 24;

    /// <summary>The colour after the one given.</summary>
    public static int NEXT(int colour) => colour >= LAST ? FIRST : colour + 1;
}
