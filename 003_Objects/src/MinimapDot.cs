using UnityEngine;

/// <summary>A dot of the minimap: the entity it follows.</summary>
public class MinimapDot : MonoBehaviour
{
	public Transform target;
}
