using System;
using UnityEngine;

/// <summary>Where an AI is spawned, and as what.</summary>
[Serializable]
public class AISpawnInfo
{
    public Vector3 position;
    public RoleType role;
}
