using UnityEngine;

/// <summary>The kinds of path the AIs walk.</summary>
public enum AIWaypointType
{
    Patrol,
    PonySpawn
}

/// <summary>A path of waypoints (its children, in order) that the AIs of its kind use.</summary>
public class AIWaypointPath : MonoBehaviour
{
    public AIWaypointType Type;

    public Transform[] Waypoints
    {
        get
        {
            Transform[] points = new Transform[transform.childCount];
            for (int i = 0; i < points.Length; i++)
                points[i] = transform.GetChild(i);
            return points;
        }
    }
}
