using System.Collections.Generic;

/// <summary>The lobby's regions as last fetched, by region, with their addresses.</summary>
public static class DatabaseService
{
    public static readonly Dictionary<string, string> CachedRegions = new Dictionary<string, string> { ["eu"] = "eu", ["us"] = "us", ["asia"] = "asia" };
}
