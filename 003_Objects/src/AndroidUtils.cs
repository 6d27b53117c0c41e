using System.Diagnostics;

/// <summary>
/// Android helpers.
/// </summary>
public static class AndroidUtils
{
    /// <summary>Ends the app's process at once.</summary>
    public static void ForceClose() => Process.GetCurrentProcess().Kill();
}
