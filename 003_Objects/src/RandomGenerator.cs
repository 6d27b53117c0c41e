/// <summary>The panel games' random numbers, drawn from the engine's random state (UnityEngine.Random).</summary>
public class RandomGenerator
{
    public static RandomGenerator Instance { get; } = new();

    /// <summary>An int from min (included) to max (excluded).</summary>
    public static int NextInt(int min, int max) => UnityEngine.Random.Range(min, max);

    /// <summary>A float from 0 (included) to 1.</summary>
    public static float NextFloat() => UnityEngine.Random.value;

    /// <summary>A float between min and max.</summary>
    public float GetRandomFloatValue(float min, float max) => UnityEngine.Random.Range(min, max);
}
