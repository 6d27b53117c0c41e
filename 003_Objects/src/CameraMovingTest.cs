/*
 * Shifts this object each frame by the local input vector times speed, leaving z unchanged.
 */
using UnityEngine;

public class CameraMovingTest : MonoBehaviour
{
    public float speed;
    void Update()
    {
        Vector2 input = App.LocalInputButtons;
        transform.position += new Vector3(input.x * speed, input.y * speed, 0);
    }
}
