using Photon.Realtime;
using UnityEngine;

/// <summary>
/// A player walking in the lounge: where it heads (dest), at which speed, and whether it is moving, local or off screen.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public Player Owner;
    public Vector2 dest;
    public float speed = 3f;
    public bool IsMoving;
    public bool IsMiniGameMarker;
    /// <summary>The direction the player walks out by ("u", "d", "l", "r"), as SetIsMoving last gave it.</summary>
    public string direction;

    public bool IsLocal => Owner == null || Owner.IsLocal;

    /// <summary>True while the player is outside the main camera's view.</summary>
    public bool OutOfScreen
    {
        get
        {
            Camera cam = Camera.main;
            if (cam == null)
                return false;
            Vector3 view = cam.WorldToViewportPoint(transform.position);
            return view.x < 0f || view.x > 1f || view.y < 0f || view.y > 1f;
        }
    }

    /// <summary>Starts walking to the destination, leaving in the direction given.</summary>
    public void SetIsMoving(Vector2 destination, string walkDirection)
    {
        dest = destination;
        direction = walkDirection;
        IsMoving = true;
    }

    public void FullStop()
    {
        IsMoving = false;
        dest = transform.position;
    }

    private void Update()
    {
        if (!IsMoving)
            return;
        transform.position = Vector2.MoveTowards(transform.position, dest, speed * Time.deltaTime);
        if ((Vector2)transform.position == dest)
            IsMoving = false;
    }
}
