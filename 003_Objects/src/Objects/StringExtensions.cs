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

        /// <summary>
        /// The text with its first letter in lower case, as property keys are written.
        /// </summary>
        public static string FirstCharToLower(this string value) =>
            string.IsNullOrEmpty(value) ? value : char.ToLowerInvariant(value[0]) + value.Substring(1);
    }
}
