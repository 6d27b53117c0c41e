/*
 * Sprite asset built from one of three sources, one per constructor overload: an
 * AssetBundleDownload, a SpriteDownload or a ready Sprite. Members apply the sprite to a UI Image
 * or a SpriteRenderer with an optional completion action, or hand an AssetBundlesHandler.Asset to
 * a caller's callback.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[Serializable]
public class SpriteAssetDownloadable : AssetDownloadable
{

    /// <summary>
    /// The two download references start null; at most one source type matches each constructor
    /// overload.
    /// </summary>
    private AssetBundleDownload assetBundleDownload = null;
    private SpriteDownload spriteDownload = null;

    /// <summary>
    /// Public and serialized, so it can also be assigned from outside the class.
    /// </summary>
    public Sprite sprite = null;

    public SpriteAssetDownloadable(string _fileName, string _hash, AssetBundleDownload _download) : base(null, null)
    {
    }

    public SpriteAssetDownloadable(string _fileName, string _hash, SpriteDownload _download) : base(null, null)
    {
    }

    public SpriteAssetDownloadable(string _fileName, string _hash, Sprite _download) : base(null, null)
    {
    }

    // set the image sprite
    public void SetImageSprite(Image image, Action success = null)
    {
    }

    /// <summary>
    /// Static and shaped as a callback that receives the asset, the target Image and an action to
    /// run afterwards.
    /// </summary>
    public static void SetImageSpriteCallback(AssetBundlesHandler.Asset _asset, Image _image, Action callback)
    {
    }


    // set the sprite renderer sprite
    public void SetSpriteRendererSprite(SpriteRenderer image, Action success = null)
    {
    }

    /// <summary>
    /// Private, non-static counterpart of SetImageSpriteCallback for a SpriteRenderer target.
    /// </summary>
    private void SetSpriteRendererCallback(AssetBundlesHandler.Asset _asset, SpriteRenderer _image, Action callback)
    {
    }

    /// <summary>
    /// Results arrive through the callback rather than a return value.
    /// </summary>
    public void GetSprite(Action<AssetBundlesHandler.Asset> callback)
    {
    }

    public override bool IsDownloaded()
    {
        return false;
    }
}
