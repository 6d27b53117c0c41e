using System.Collections.Generic;
using Objects;

/// <summary>The role categories a mode's roles fall in.</summary>
public enum ERoleCategory
{
	Crew,
	DarkHunter,
	Neutral,
	Anarchists,
	VoidWalkers,
	ApocalypseHerald
}

/// <summary>
/// A mode as the room's settings know it: its role categories, its additional settings, the
/// settings and roles it recommends, and its advanced settings.
/// </summary>
[System.Serializable]
public class GameModeDefinition
{
	[System.Serializable]
	public class RoleCategoryInfo
	{
		public ERoleCategory Type;
	}

	public EGameMode GameMode;
	public List<RoleCategoryInfo> RoleCategory = new List<RoleCategoryInfo>();
	public List<string> AdditionalSettings = new List<string>();
	public List<string> RecommendedGameSettings = new List<string>();
	public List<RoleSetting> RecommendedRoleSettings = new List<RoleSetting>();
	public GameSettings AdvancedGameSettings = new GameSettings();
}
