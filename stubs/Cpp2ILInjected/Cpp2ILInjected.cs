// Stand-in for the Cpp2IL-injected marker attributes: they only hold the token, offset and address text.
using System;

namespace Cpp2ILInjected
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class TokenAttribute : Attribute { public string Token; }

    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class FieldOffsetAttribute : Attribute { public string Offset; }

    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public sealed class AddressAttribute : Attribute { public string RVA; public string Offset; public string Length; }
}
