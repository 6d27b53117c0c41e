using System;
using UnityEngine;

public partial class AssetBundlesHandler
{
    /// <summary>The avatar emotes.</summary>
    public enum AvatarEmote
    {
        None,
        Wave,
        Dance,
        Laugh,
        Cry,
        Clap,
        Cheer
    }

    /// <summary>The emote's icon (Resources/Emotes/NAME), handed to the callback; null when the art is missing.</summary>
    public void GetEmoteSprite(AvatarEmote emote, Action<Sprite> callback) => callback?.Invoke(Resources.Load<Sprite>($"Emotes/{emote}"));

    /// <summary>The sprite asset of the name (Resources/NAME), handed to the callback; null when the art is missing.</summary>
    public void GetSpriteAsset(string assetName, Action<Sprite> callback) => callback?.Invoke(string.IsNullOrEmpty(assetName) ? null : Resources.Load<Sprite>(assetName));
}
