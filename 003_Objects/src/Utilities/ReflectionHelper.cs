using System;

namespace Utilities
{
    /// <summary>Type checks over classes and interfaces.</summary>
    public static class ReflectionHelper
    {
        /// <summary>Whether the type is, derives from or implements the target type; false for no type.</summary>
        public static bool IsAssignableFromWithInterface(Type type, Type target) =>
            type != null && target != null && target.IsAssignableFrom(type);
    }
}
