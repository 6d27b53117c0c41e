/// <summary>Small number helpers.</summary>
public static class MathUtils
{
    /// <summary>Maps the value from one range onto another, linearly (not clamped).</summary>
    public static float Remap(float value, float fromMin, float fromMax, float toMin, float toMax) =>
        value.Remap(fromMin, fromMax, toMin, toMax);
}
