/// <summary>Values the game reads from anywhere.</summary>
public static partial class GlobalVariables
{
    /// <summary>A new random value in [0, 1] on each read.</summary>
    public static float random => UnityEngine.Random.value;
}
