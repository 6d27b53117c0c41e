/*
 * Serializable record holding a link, a hash and a pet sprite download.
 */
using System;

[Serializable]
public class MenuAsset
{
	public string link;
	public string hash;
	public SpriteDownload petAsset;
}
