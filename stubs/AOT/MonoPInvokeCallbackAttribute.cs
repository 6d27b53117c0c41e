// Stand-in for Unity's AOT.MonoPInvokeCallbackAttribute: marks a static method handed to native code.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
