using UnityEngine;

/// <summary>
/// What the running game looks up at run time: the camera the menus project through.
/// </summary>
public static class RuntimeData
{
	public static Camera mainCamera => Camera.main;
}
