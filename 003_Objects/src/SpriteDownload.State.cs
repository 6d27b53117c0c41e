using UnityEngine;

public partial class SpriteDownload
{
	/// <summary>True while the file is still downloading.</summary>
	public bool state => isDownloading;

	/// <summary>The texture of the loaded sprite, or null before one is loaded.</summary>
	public Texture2D texture => image != null ? image.texture : null;
}
