/*
 * Holds Windows-specific startup checks behind three internal entry points, Check1, Check2 and
 * Check3, which lead to private helpers for native modules, a proxy, scene objects, a loader file
 * and a crash path. Every method asks the runtime to inline it. In the bodies as written, the void
 * methods do nothing and each name getter returns null. So no state is shared, and no call order
 * matters.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using UnityEngine;

#pragma warning disable 0108

[Obfuscation(Exclude = false)]
[Beebyte.Obfuscator.ReplaceLiteralsWithName]
internal static class MLDetection
{
    /// <summary>
    /// Win32 lookup of a module already loaded in this process, by name. It returns that module's
    /// handle, or IntPtr.Zero when no module with that name is loaded.
    /// </summary>
    [DllImport("kernel32")]
    private static extern IntPtr GetModuleHandle(string lpModuleName);

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void Check1()
    {

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void Check2()
    {

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static void Check3()
    {

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static void Crash()
    {

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Beebyte.Obfuscator.ObfuscateLiterals]
    private static void NativeModules()
    {
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Beebyte.Obfuscator.ObfuscateLiterals]
    private static void Proxy()
    {

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Beebyte.Obfuscator.ObfuscateLiterals]
    private static void GameObjectAndComponent()
    {

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Beebyte.Obfuscator.ObfuscateLiterals]
    private static void MelonLoaderDLLExists()
    {

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Beebyte.Obfuscator.ObfuscateLiterals]
    private static string GetMelonLoaderName()
    {
        // Returns null, so any caller that builds a file or module name from it gets null, not a
        // string.
        return null;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Beebyte.Obfuscator.ObfuscateLiterals]
    private static string GetMelonLoaderName2()
    {
        return null;

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Beebyte.Obfuscator.ObfuscateLiterals]
    private static string GetBootstrapName()
    {
        return null;

    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    [Beebyte.Obfuscator.ObfuscateLiterals]
    private static string GetUnhollowerName()
    {
        return null;

    }
}
