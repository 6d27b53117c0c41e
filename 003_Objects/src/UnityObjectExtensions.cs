public static class UnityObjectExtensions
{
    /// <summary>The asset as the class it is (null when it is not one).</summary>
    public static T UnityObjectToClass<T>(this UnityEngine.Object asset) where T : class => asset as T;
}
