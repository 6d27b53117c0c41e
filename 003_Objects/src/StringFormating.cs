/// <summary>Time texts.</summary>
public static class StringFormating
{
    /// <summary>Seconds as m:ss (for example 65 gives 1:05); a negative time reads 0:00.</summary>
    public static string GetTimePlayedShort(float seconds)
    {
        int total = seconds > 0f ? (int)seconds : 0;
        return $"{total / 60}:{total % 60:00}";
    }
}
