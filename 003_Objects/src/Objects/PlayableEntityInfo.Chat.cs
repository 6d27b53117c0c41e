using UnityEngine;

namespace Objects;

/// <summary>What the chat's profile shows of a player: its name, cosmetics, icon and user id.</summary>
public partial class PlayableEntityInfo
{
	public string DisplayName => displayName;

	/// <summary>The player's cosmetics (the info holds them itself).</summary>
	public PlayableEntityInfo cosmeticData => this;

	/// <summary>The badge worn: the clothes.</summary>
	public string badgeId => clothesId;

	public string GetUID => playerId;

	public Sprite GetPlayerIcon() => bannerSprite;
}
