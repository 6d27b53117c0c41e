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

	/// <summary>The id that binds are looked up by.</summary>
	public string keyId => id;
	/// <summary>Whether the bind shows its sprite rather than its text.</summary>
	public bool useSprite => sprite != null;
}
