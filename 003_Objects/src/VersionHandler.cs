using UnityEngine;

/// <summary>
/// Whether this is a release build rather than a development one.
/// </summary>
public static class VersionHandler
{
    public static bool IsRelease() => !Debug.isDebugBuild;
}
