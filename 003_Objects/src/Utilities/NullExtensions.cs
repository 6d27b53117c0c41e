using System;

namespace Utilities
{
    /// <summary>Runs code on an object only when it exists (a destroyed engine object counts as none).</summary>
    public static class NullExtensions
    {
        private static bool Exists<T>(T obj) => obj is UnityEngine.Object unityObject ? unityObject != null : obj != null;

        /// <summary>Whether the object is missing.</summary>
        public static bool IfNull<T>(this T obj) => !Exists(obj);

        /// <summary>Runs the action on the object when it exists.</summary>
        public static void IfNotNull<T>(this T obj, Action<T> action)
        {
            if (Exists(obj))
                action(obj);
        }

        /// <summary>The function's result on the object when it exists, else the error value.</summary>
        public static TResult IfNotNull<T, TResult>(this T obj, Func<T, TResult> func, TResult errorReturnValue = default) =>
            Exists(obj) ? func(obj) : errorReturnValue;

        /// <summary>The value kept within min and max.</summary>
        public static int Clamp(this int value, int min, int max) => value < min ? min : value > max ? max : value;
    }
}
