using System;
using System.Linq;

namespace Objects
{
    public static class StringExtensions
    {
        /// <summary>
        /// The enum value of that name (case ignored); a name the enum lacks throws.
        /// </summary>
        public static T ToEnum<T>(this string value) where T : struct, Enum => Enum.Parse<T>(value, true);

        /// <summary>
        /// Keeps only letters, digits, '-' and '_', for values shown by outside services.
        /// </summary>
        public static string Sanitize(this string value) =>
            new string(value.Where(c => char.IsLetterOrDigit(c) || c == '-' || c == '_').ToArray());
    }
}
