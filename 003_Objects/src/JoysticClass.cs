using UnityEngine;

/// <summary>A virtual joystick's reading: its horizontal and vertical values and its direction.</summary>
public class JoysticClass
{
    public float horizontal;
    public float vertical;
    public Vector2 normalized;
}
