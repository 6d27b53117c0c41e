// Stand-in for the rope asset's controller (OR_GravityRopesAndCablesController): a chain of points, each following
// the rigidbody it is tied to.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A point of the rope, tied to a rigidbody.</summary>
[Serializable]
public class RigidPoint
{
    public Rigidbody2D m_RigidbodyConnect;
    public Vector2 m_CurrentPosition;
    public Vector2 m_PreviousPosition;
}

/// <summary>A rope of points; every physics step each point takes its rigidbody's position.</summary>
public class OR_GravityRopesAndCablesController : MonoBehaviour
{
    public List<RigidPoint> m_Points = new List<RigidPoint>();

    private void FixedUpdate()
    {
        foreach (RigidPoint point in m_Points)
        {
            point.m_PreviousPosition = point.m_CurrentPosition;
            if (point.m_RigidbodyConnect != null)
                point.m_CurrentPosition = point.m_RigidbodyConnect.position;
        }
    }
}
