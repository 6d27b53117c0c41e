using System.Collections.Generic;

namespace MobiDevelop
{
    /// <summary>
    /// Names the leak checks have seen, each owner's object name followed by its own.
    /// </summary>
    public static class GooseStrings2
    {
        public static readonly List<string> strings = new();

        public static void AppendString(string first, string second) => strings.Add(first + second);
    }
}
