using System.Collections.Generic;

/// <summary>
/// A set of values kept under string keys (a pool entry of named assets).
/// </summary>
public class StringKeyable<T> : Dictionary<string, T>
{
}
