/// <summary>
/// Small maths helpers shared by the UI animations.
/// </summary>
public static class BarkUtilities
{
    /// <summary>
    /// Maps value from the range [fromMin, fromMax] onto [toMin, toMax], linearly and unclamped.
    /// </summary>
    public static float RemapValue(float value, float fromMin, float fromMax, float toMin, float toMax)
    {
        return toMin + (value - fromMin) * (toMax - toMin) / (fromMax - fromMin);
    }
}
