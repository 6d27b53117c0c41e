using UnityEngine;

/// <summary>Walks an object along its waypoints, one after another, at its speed.</summary>
public class SandboxWalker : MonoBehaviour
{
    [SerializeField] private Transform[] waypoints = new Transform[0];
    [SerializeField] private float speed = 2f;

    /// <summary>The waypoint walked to now.</summary>
    public int CurrentWaypoint;

    private void Update()
    {
        if (CurrentWaypoint < 0 || CurrentWaypoint >= waypoints.Length || waypoints[CurrentWaypoint] == null)
            return;
        Vector3 target = waypoints[CurrentWaypoint].position;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (transform.position == target)
            CurrentWaypoint++;
    }
}
