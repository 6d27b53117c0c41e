using UnityEngine;

/// <summary>
/// Bobs and rocks the lobby boat around its start pose with independent sine waves.
/// </summary>
public class LobbyBoatMovement : MonoBehaviour
{
    [SerializeField] private float verticalAmplitude = 0.5f; // Maximum vertical displacement
    [SerializeField] private float verticalSpeed = 2f; // Speed of the vertical movement
    [SerializeField] private float rotationAmplitude = 5f; // Maximum rotation in degrees
    [SerializeField] private float rotationSpeed = 2f; // Speed of the rotation

    private Vector3 initialPosition; // Initial position of the boat
    private Quaternion initialRotation; // Initial rotation of the boat

    void Start()
    {
        // Store the initial position and rotation of the boat
        initialPosition = transform.position;
        initialRotation = transform.rotation;
    }

    void Update()
    {
        // Calculate the vertical displacement using a sine function
        float verticalOffset = Mathf.Sin(Time.time * verticalSpeed) * verticalAmplitude;

        // Calculate the rotation using a sine function
        float rotationOffset = Mathf.Sin(Time.time * rotationSpeed) * rotationAmplitude;

        // Apply the vertical displacement and rotation to the boat
        transform.position = initialPosition + new Vector3(0, verticalOffset, 0);
        // Rotation is applied on top of the stored rotation, so the tilt swings plus or minus
        // rotationAmplitude around the start angle.
        transform.rotation = initialRotation * Quaternion.Euler(0, 0, rotationOffset);
    }
}
