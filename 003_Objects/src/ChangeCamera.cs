using UnityEngine;

/// <summary>A command the game runs (such as moving the camera).</summary>
public interface ICommand
{
    void Execute();
}

/// <summary>A place the camera can take, and whether the camera there keeps out of colliders.</summary>
public class CameraControlAgent : MonoBehaviour
{
    public bool useCollider = true;
}

/// <summary>Moves the camera to an agent's place.</summary>
public class ChangeCamera : ICommand
{
    private readonly CameraControlAgent agent;
    private readonly Transform camera;

    public ChangeCamera(CameraControlAgent agent, Transform camera)
    {
        this.agent = agent;
        this.camera = camera;
    }

    public void Execute()
    {
        if (agent == null || camera == null) return;
        camera.SetPositionAndRotation(agent.transform.position, agent.transform.rotation);
    }
}
