// Stand-in for the Beebyte Obfuscator: its marker attributes only (nothing is obfuscated or decoded here).
using System;

namespace Beebyte.Obfuscator
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class ReplaceLiteralsWithNameAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class ObfuscateLiteralsAttribute : Attribute { }
}
