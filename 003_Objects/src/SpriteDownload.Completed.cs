using System;
using UnityEngine;

public partial class SpriteDownload
{
	/// <summary>Raised when the download finishes, with its sprite and file name.</summary>
	public event Action<Sprite, string> completed;

	// The downloaded bytes become the sprite (when none is set yet), then the listeners are told.
	private void OnDownloadCompleted()
	{
		if (image == null && data != null)
			image = LoadTexture(data, fileName);
		completed?.Invoke(image, fileName);
	}
}
