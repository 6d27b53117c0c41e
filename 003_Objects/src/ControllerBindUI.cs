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

	/// <summary>
	/// The look of the bind on a gamepad and on a keyboard: an entry is keyed by its control path, which
	/// names one device, so both give the entry's own look.
	/// </summary>
	public ControllerBindUI GetGamepadBind() => this;
	public ControllerBindUI GetKeyboardBind() => this;
	public bool useCircle => circleBox;
	public bool useSquare => squareBox;
	public string bindText => alternateText;
	public Sprite GetSymbol() => sprite;
}
