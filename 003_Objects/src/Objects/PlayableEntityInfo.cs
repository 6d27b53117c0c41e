/*
 * One player's display state: id, name, role, ghost and local flags, team id, a resolved Color and
 * sprites, kept next to the int color and the cosmetic id strings.
 */
using System;
using Objects.PlayerRoles;
using UnityEngine;

namespace Objects;

[Serializable]
public partial class PlayableEntityInfo
{
	public string playerId;

	public string playerName;

	public GGDRole playerRole;

	public bool isGhost;

	public bool isLocal;

	public Color playerColor;

	public Sprite hatSprite;

	public Sprite clothesSprite;

	public Sprite eyesSprite;

	public Sprite bannerSprite;

	public Sprite cardSprite;

	public int color;

	public string hatId;

	public string clothesId;

	public string eyesId;

	public string fartId;

	public string petId;

	public string stingerId;

	public string bannerId;

	public string cardId;

	public int teamId;
}
