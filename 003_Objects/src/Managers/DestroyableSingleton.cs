using System.Reflection;

namespace Managers
{
    /// <summary>
    /// The one instance of T: the one its static Instance property gives, else one made here.
    /// </summary>
    public static class DestroyableSingleton<T> where T : class, new()
    {
        private static T instance;

        public static T Instance => instance ??=
            typeof(T).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as T ?? new T();
    }
}
