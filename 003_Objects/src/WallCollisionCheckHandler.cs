/*
 * Reports side-wall hits for a 2D collider. inWall is false on enable and becomes true once any
 * collision ends. While it is true, a new contact with the "Walls" or "Ghost Wall" layer whose
 * first normal is exactly horizontal fires OnWallEnter.
 */
using System;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

public class WallCollisionCheckHandler : MonoBehaviour
{
    public bool inWall = false;
    
    private Action<PlayableEntity.FacingDirection> onWallEnter;
    public event Action<PlayableEntity.FacingDirection> OnWallEnter
    {
        add
        {
            onWallEnter += value;
        }
        remove
        {
            onWallEnter -= value;
        }
    }

    private void OnEnable() => ResetWallState();
    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (inWall && (collision.gameObject.layer == LayerMask.NameToLayer("Ghost Wall") ||
            collision.gameObject.layer == LayerMask.NameToLayer("Walls")))
        {
            Debug.Log("Enter: " + collision.gameObject.name + " Layer: " + collision.gameObject.layer);
            var myContact = collision.GetContact(0);
            var dot = Vector3.Dot(myContact.normal, Vector3.up);

            if (dot == 0)
            {
                // The cross product's z equals the normal's x, so a normal of (1,0) reports West
                // and one of (-1,0) reports East.
                var isLeft = Vector3.Cross(myContact.normal, Vector3.up).z > 0;
                onWallEnter?.Invoke(isLeft ? PlayableEntity.FacingDirection.West : PlayableEntity.FacingDirection.East);
            }
        }
    }

    private void OnCollisionExit2D(Collision2D collision) => inWall = true;
    public void ResetWallState() => inWall = false;
}
