using System;
using UnityEngine;

/// <summary>The task panels' shared events: a panel's task completed (its id and data), and a particle spawned on a panel.</summary>
public static class Taskpanel_Io
{
    public static Action<int, PaintingData> OnTaskCompleted;

    public static Action<int, Vector3> OnSpawnedParticle;
}
