/*
 * A component that holds a see-through angle, a see-through range and a 2D vision collider, all
 * set as component fields.
 */
using UnityEngine;

public class SeeThroughMesh : MonoBehaviour
{
    public float seeThroughAngle;
    public float seeThroughRange;
    public Collider2D visionCollider;
    private bool isActive;

    public void SetMeshActive(bool active)
    { 
    
    
    
    }

}
