using System;
using UnityEngine;

/// <summary>A place, turn and size, as the sandbox's settings keep them.</summary>
[Serializable]
public class TransformObject
{
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 scale = Vector3.one;
}
