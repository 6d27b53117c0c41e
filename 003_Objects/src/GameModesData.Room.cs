using System.Collections.Generic;
using System.Linq;
using Handlers;
using Objects;
using UnityEngine;

/// <summary>
/// The modes the room's settings offer: their definitions, their buttons, the forced modes, the
/// mode chosen and the one before, and the role settings' defaults.
/// </summary>
public partial class GameModesData
{
	/// <summary>Orders role settings by their role.</summary>
	private class RoleSettingComparer : IComparer<RoleSetting>
	{
		public int Compare(RoleSetting x, RoleSetting y) => x.Type.CompareTo(y.Type);
	}

	private static GameModesData instance;

	/// <summary>The game's modes: the "GameModes" asset in the resources, else empty modes.</summary>
	public static GameModesData Instance => instance != null ? instance
		: instance = Resources.Load<GameModesData>("GameModes") ?? CreateInstance<GameModesData>();

	/// <summary>The default values of a role's child settings (players needed, fewest, most, role points).</summary>
	public static readonly float[] DefaultChildRoleSettingValues = { 0f, 0f, 15f, 1f };

	public static readonly IComparer<RoleSetting> ComparerByRole = new RoleSettingComparer();

	public List<GameModeDefinition> definitions = new List<GameModeDefinition>();
	public List<GameModeHandler> Modes = new List<GameModeHandler>();
	public List<GameModeHandler> Forced13Modes = new List<GameModeHandler>();
	/// <summary>The forced modes are played the "molasses" way.</summary>
	public bool ForcedMolasses;
	public int NumberOfChildRoleSettings = 4;
	/// <summary>How far each role's chance to win moves its place in the win-chance order.</summary>
	public Utilities.SerializableDictionary<RoleType, int> WinChanceIndexOffsets = new Utilities.SerializableDictionary<RoleType, int>();

	public EGameMode CurrentMode { get; private set; }
	public EGameMode PreviousMode { get; private set; }

	/// <summary>The mode chosen now; the one before is kept.</summary>
	public void SelectMode(EGameMode mode)
	{
		PreviousMode = CurrentMode;
		CurrentMode = mode;
	}

	/// <summary>The mode's definition (an empty one for a mode without).</summary>
	public GameModeDefinition FindMode(EGameMode mode) =>
		definitions.FirstOrDefault(d => d.GameMode == mode) ?? new GameModeDefinition { GameMode = mode };

	/// <summary>The definition of the mode before (previous) or of the mode chosen now.</summary>
	public GameModeDefinition FindMode(bool previous) => FindMode(previous ? PreviousMode : CurrentMode);

	public void MarkAllButtonAsNotHost()
	{
		foreach (var mode in Modes)
			mode.MarkButtonAsNotHost();
	}
}
