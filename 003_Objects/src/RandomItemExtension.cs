/// <summary>
/// A random element of an array (panels pick one of their clips with it). Throws on an empty array.
/// </summary>
public static class RandomItemExtension
{
    public static T RandomItem<T>(this T[] array) => array[UnityEngine.Random.Range(0, array.Length)];
}
