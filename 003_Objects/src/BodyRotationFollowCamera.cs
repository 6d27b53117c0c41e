using UnityEngine;

/// <summary>Turns a model's body toward the main camera each frame.</summary>
public class BodyRotationFollowCamera : MonoBehaviour
{
    private void Update()
    {
        if (Camera.main != null) transform.LookAt(Camera.main.transform);
    }
}
