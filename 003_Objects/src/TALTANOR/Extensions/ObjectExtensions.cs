namespace TALTANOR.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>The loaded object as the type asked for, or null when it is of another type.</summary>
        public static T Cast<T>(this UnityEngine.Object obj) where T : UnityEngine.Object => obj as T;
    }
}
