using UnityEngine;

/// <summary>
/// Serialized by Unity, so renaming a field drops the value already saved in scenes and assets.
/// </summary>
[System.Serializable]
public struct ControllerBindUI
{
	public string id;
	public Sprite sprite;
	public string alternateText;
	public Vector2 offset;
	public Vector2 size;
	public Vector3 rotate;
	public Color color;
	public bool circleBox;
	public bool squareBox;
	public bool noBox;
}
