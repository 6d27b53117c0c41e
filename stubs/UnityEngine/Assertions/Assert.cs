// Stand-in for the Unity engine: Assert, which logs a failed assertion (Unity's default: it doesn't throw).
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static bool raiseExceptions = false;

        static void Fail(string message)
        {
            if (raiseExceptions) throw new AssertionException(message);
            Debug.LogAssertion(message);
        }

        public static void AreEqual<T>(T expected, T actual) => AreEqual(expected, actual, null);
        public static void AreEqual<T>(T expected, T actual, string message)
        {
            if (!EqualityComparer<T>.Default.Equals(actual, expected)) Fail($"Values are not equal. Expected: {expected} == {actual} {message}");
        }
        public static void AreNotEqual<T>(T expected, T actual, string message = null)
        {
            if (EqualityComparer<T>.Default.Equals(actual, expected)) Fail($"Values are equal. Expected: {expected} != {actual} {message}");
        }
        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False " + message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True " + message); }
        public static void IsNull<T>(T value, string message = null) where T : class { if (value is Object o ? o : value != null) Fail("Value was not Null " + message); }
        public static void IsNotNull<T>(T value, string message = null) where T : class { if (!(value is Object o ? o : value != null)) Fail("Value was Null " + message); }
    }

    public class AssertionException : System.Exception
    {
        public AssertionException(string message) : base(message) { }
    }
}
