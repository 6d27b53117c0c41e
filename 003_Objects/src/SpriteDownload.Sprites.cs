using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public partial class SpriteDownload
{
	/// <summary>The sprites loaded from the download's stored files, by file name.</summary>
	public Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	private static readonly Dictionary<string, SpriteDownload> byPath = new Dictionary<string, SpriteDownload>();

	/// <summary>The download of the stored picture at the path (made once per path); its sprite is loaded when the file exists.</summary>
	public static SpriteDownload GetSpriteDownload(string path)
	{
		if (!byPath.TryGetValue(path, out var download))
		{
			download = new SpriteDownload(Path.GetDirectoryName(path), Path.GetFileName(path), path, null, 1);
			if (File.Exists(path))
				download.image = download.LoadTexture(File.ReadAllBytes(path), Path.GetFileName(path));
			byPath[path] = download;
		}
		return download;
	}

	/// <summary>The download's sprite.</summary>
	public static implicit operator Sprite(SpriteDownload download) => download?.image;

	/// <summary>Loads the stored file of the name again into its sprite.</summary>
	public IEnumerator ReloadSprite(string name)
	{
		string path = Path.Combine(StoragePath, name);
		if (File.Exists(path))
			sprites[name] = LoadTexture(File.ReadAllBytes(path), name);
		yield return null;
	}
}
