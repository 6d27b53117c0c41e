/*
 * Each physics step, moves a UI image by speed times direction and advances it through its
 * movement sprites. Awake gives each instance its own copy of the image's material.
 */
using UnityEngine;

namespace Prefabs.UI.Task_Panels.Arcade.MadQuacks
{
    public class MQMovingObject : MonoBehaviour
    {
	    [Header("MovingObject References")]
	    [SerializeField] private MadQuacks_IO master;
	    [SerializeField] protected UnityEngine.UI.Image imageObject;
	    [SerializeField] protected Sprite[] movementSprites;

	    [Header("MovingObject Settings")]
	    [SerializeField] protected float speed;
	    [SerializeField] protected Vector3 direction;
	    
	    private uint currentSpriteIndex;


	    protected virtual void Awake()
	    {
		    // The copy lets this image's material values change without affecting other images
		    // that share the asset.
		    imageObject.material = Instantiate(imageObject.material);
	    }

	    protected virtual void FixedUpdate()
	    {
		    UpdateMovement();
	    }

	    protected void UpdateMovement()
	    {
		    // Speed is applied per FixedUpdate in world space: speed 2 with direction (1,0) moves
		    // the image 2 units each step.
		    imageObject.transform.position += new Vector3(speed * direction.x, speed * direction.y, 0);

		    UpdateMovementSprite();
	    }
	    
	    /// <summary>Each step shows the next of the object's movement frames.</summary>
	    private void UpdateMovementSprite()
	    {
		    if (movementSprites == null || movementSprites.Length == 0)
			    return;
		    // The index is advanced before use, so with 3 sprites the frames shown are 1, 2, 0, 1
		    // and so on.
		    currentSpriteIndex = (currentSpriteIndex + 1) % (uint)movementSprites.Length;
		    imageObject.sprite = movementSprites[currentSpriteIndex];
	    }

	    public void SetDirection(Vector3 direction_) { direction = direction_; }
	    public Vector3 GetDirection() { return direction; }
	    public float GetSpeed() { return speed;  }
    }
}
