using System;

public static class ObjectTryExtensions
{
    /// <summary>Runs the action on the object when there is one (a destroyed engine object counts as none).</summary>
    public static void Try<T>(this T obj, Action<T> action)
    {
        if (Exists(obj))
            action(obj);
    }

    /// <summary>Runs the function on the object when there is one and hands back its result (the default otherwise).</summary>
    public static TResult Try<T, TResult>(this T obj, Func<T, TResult> function) => Exists(obj) ? function(obj) : default;

    private static bool Exists<T>(T obj) => obj is UnityEngine.Object engineObject ? engineObject != null : obj != null;
}
