using System;
using System.Reflection;

namespace Tests
{
    /// <summary>Sets what a prefab's serialized fields would hold (private ones too, of the class or a base class).</summary>
    static class Fields
    {
        public static void Set(object target, string name, object value) => Find(target.GetType(), name).SetValue(target, value);

        public static object Get(object target, string name) => Find(target.GetType(), name).GetValue(target);

        /// <summary>The type of the field.</summary>
        public static Type Type(object target, string name) => Find(target.GetType(), name).FieldType;

        static FieldInfo Find(Type type, string name) =>
            type.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly) ?? Find(type.BaseType, name);
    }
}
