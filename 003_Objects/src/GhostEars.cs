using UnityEngine;

/// <summary>
/// The cursors a ghost's ears give the mouse over the task panels: the sonar look and the distorted
/// look, read from Resources/Cursors.
/// </summary>
public static class GhostEars
{
    public static Texture2D sonarCursor => Resources.Load<Texture2D>("Cursors/SonarCursor");

    public static Texture2D distortedCursor => Resources.Load<Texture2D>("Cursors/DistortedCursor");
}
