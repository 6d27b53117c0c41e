/// <summary>
/// Maps a value from one range onto another, linearly (not clamped).
/// </summary>
public static class RemapExtensions
{
    public static float Remap(this float value, float fromMin, float fromMax, float toMin, float toMax) =>
        toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);

    public static float Remap(this int value, float fromMin, float fromMax, float toMin, float toMax) =>
        ((float)value).Remap(fromMin, fromMax, toMin, toMax);
}
