using UnityEngine;

/// <summary>
/// The camera's controller: the places (agents) it can take and the one it stands at, the section of the map it
/// shows, and a fixed spot it can be sent to, after which it follows a target.
/// </summary>
public class CameraController : MonoBehaviour
{
    /// <summary>The sections of a map the camera shows.</summary>
    public enum ECameraSection
    {
        Default,
        EscapeRock
    }

    public static CameraController Instance { get; private set; }

    public CameraControlAgent[] cameraAgents = new CameraControlAgent[0];

    public ECameraSection currentSection;

    private bool holding;
    private Vector3 spot;
    private float speed;
    private Transform target;

    /// <summary>The agent the camera stands at, else the first of its agents.</summary>
    public CameraControlAgent currentCameraAgent
    {
        get
        {
            foreach (CameraControlAgent agent in cameraAgents)
                if (agent != null && agent.transform.position == transform.position) return agent;
            return cameraAgents.Length > 0 ? cameraAgents[0] : null;
        }
    }

    private void Awake() => Instance = this;

    private void OnDestroy()
    {
        if (Instance == this) Instance = null;
    }

    /// <summary>Whether the camera holds a spot it was sent to (rather than standing at an agent).</summary>
    public bool HoldPosition() => holding;

    /// <summary>Sends the camera to the spot at the speed (units a second); once there it follows the target, if any.</summary>
    public void SetPosition(Vector3 position, float speed, Transform target = null)
    {
        holding = true;
        spot = position;
        this.speed = speed;
        this.target = target;
    }

    /// <summary>The camera's projection: 0 shows the map flat (orthographic), any other value in perspective.</summary>
    public void SetDimension(int dimension)
    {
        Camera camera = GetComponent<Camera>();
        if (camera != null) camera.orthographic = dimension == 0;
    }

    private void LateUpdate()
    {
        if (!holding) return;
        if (transform.position != spot)
            transform.position = Vector3.MoveTowards(transform.position, spot, speed * Time.deltaTime);
        else if (target != null)
            transform.position = spot = new Vector3(target.position.x, target.position.y, spot.z);
    }
}
