// Stand-in for the Unity engine: AOT.MonoPInvokeCallback marks a static method that native code calls back
// (needed by ahead-of-time builds only).
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
