/// <summary>Picking an element at random.</summary>
public static class RandomPickExtensions
{
    /// <summary>One of the array's elements, picked at random (default when the array is empty).</summary>
    public static T Random<T>(this T[] array) =>
        array == null || array.Length == 0 ? default : array[UnityEngine.Random.Range(0, array.Length)];
}
