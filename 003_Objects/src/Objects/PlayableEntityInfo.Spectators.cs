using System.Collections.Generic;

namespace Objects;

/// <summary>What the rest of a match's players are told of a player (its extras), besides its role and looks.</summary>
public class PlayerExtraInfo
{
	/// <summary>The game mode item the player plays with.</summary>
	public class GameModeItem
	{
		public string itemId;
	}

	/// <summary>The robux the player's tree holds.</summary>
	public int robux;
	public GameModeItem gameMode;
	/// <summary>How long the player's behind-time still runs.</summary>
	public float behindTimeRemaining;
	public string userTag;
	/// <summary>The settings of an AI player; null for a person.</summary>
	public object npcSettings;
}

/// <summary>
/// The player as the spectators' views know it: its spectator entries (the last its current one),
/// its place among the spectators on iOS, its extras, the spectators' infos it came with, and the
/// theme, effect and gate it shows (with where each was downloaded).
/// </summary>
public partial class PlayableEntityInfo
{
	public List<SpectatorPlayerInfo> spectatorPlayerInfo = new List<SpectatorPlayerInfo>();
	public int iosSpectatorIndex;
	public PlayerExtraInfo extraInfo = new PlayerExtraInfo();
	public Dictionary<string, PlayableEntityInfo> spectatorsInfo = new Dictionary<string, PlayableEntityInfo>();

	public string ActiveTheme;
	public string ActiveEffect;
	public string ActiveGate;
	public string ThemeURL;
	public string EffectURL;
	public string GateURL;

	public string PlayerId => playerId;

	public PlayableEntityInfo()
	{
	}

	/// <summary>The player of the properties and id, as it stands now, with the spectators' infos.</summary>
	public PlayableEntityInfo(PlayerProperties properties, string id, Dictionary<string, PlayableEntityInfo> spectators = null)
	{
		playerId = id;
		if (properties != null)
		{
			displayName = properties.Nickname;
			playerName = properties.Nickname;
			isGhost = properties.IsGhost;
			extraInfo.userTag = properties.userTag;
		}
		spectatorPlayerInfo.Add(new SpectatorPlayerInfo { playerId = id, isGhost = isGhost });
		if (spectators != null)
			spectatorsInfo = spectators;
	}

	public bool IsAi() => extraInfo.npcSettings != null;
}
