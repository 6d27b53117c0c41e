using UnityEngine;

/// <summary>Maps points between a camera's viewport, the screen and the world plane (z = 0).</summary>
public static class CameraHelper
{
	public static Vector3 GetViewportToScreenPoint(Camera camera, Vector2 viewportPoint)
	{
		return camera.ViewportToScreenPoint(viewportPoint);
	}

	/// <summary>Where the ray from the camera through the screen point meets the world plane z = 0.</summary>
	public static Vector3 ScreenPointToWorldPositionByRaycast(Camera camera, Vector3 screenPoint)
	{
		Ray ray = camera.ScreenPointToRay(screenPoint);
		if (Mathf.Approximately(ray.direction.z, 0f))
			return camera.ScreenToWorldPoint(screenPoint);
		float distance = -ray.origin.z / ray.direction.z;
		return ray.origin + ray.direction * distance;
	}
}
