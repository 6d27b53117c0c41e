// Stand-in for the Unity engine: Assert, which logs a failed assertion (Unity's default: it doesn't throw).
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        static void Fail(string message)
        {
            Debug.LogAssertion(message);
        }

        public static void AreEqual<T>(T expected, T actual) => AreEqual(expected, actual, null);
        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(actual, expected)) Fail($"Values are not equal. Expected: {expected} == {actual} {message}");
        }
    }

}
