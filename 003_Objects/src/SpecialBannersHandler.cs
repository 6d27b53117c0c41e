using System;
using System.Collections.Generic;
using Objects;
using UnityEngine;

/// <summary>
/// The special banners of the menu: the picture made for each banner from its asset.
/// </summary>
public class SpecialBannersHandler : Singleton<SpecialBannersHandler>
{
    /// <summary>
    /// A banner's picture, and what kind it is.
    /// </summary>
    public class CreatedSprite
    {
        public Banner banner;
        public UnityEngine.Object content;
        public UnityWebTextureFetch.MediaType mediaType;
    }

    public readonly List<CreatedSprite> createdSprites = new List<CreatedSprite>();

    /// <summary>Makes the banner's picture from its asset (a sprite or texture is still; anything else moves).</summary>
    public void FillBanners(Banner banner, AssetBundlesHandler.LoadedAsset<UnityEngine.Object> asset)
    {
        createdSprites.Add(new CreatedSprite
        {
            banner = banner,
            content = asset.content,
            mediaType = asset.content is Sprite || asset.content is Texture ? UnityWebTextureFetch.MediaType.STATIC : UnityWebTextureFetch.MediaType.ANIMATED
        });
    }

    /// <summary>Drops the pictures the filter picks; cleared is told the kind of each dropped one.</summary>
    public void ClearCreatedSprites(Func<CreatedSprite, bool> filter, Action<UnityWebTextureFetch.MediaType> cleared)
    {
        foreach (var created in createdSprites.FindAll(c => filter(c)))
        {
            createdSprites.Remove(created);
            cleared?.Invoke(created.mediaType);
        }
    }
}
