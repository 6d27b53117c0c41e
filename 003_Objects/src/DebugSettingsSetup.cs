/*
 * Debug switches stored as a ScriptableObject asset; ComputeAndGetDebugSettings copies most of
 * them into a new DebugSettings each time it is called.
 */
using UnityEngine;

public class DebugSettingsSetup : RaldeTra
{
	public void SendDebugSettings()
	{
	}

	public DebugSettings ComputeAndGetDebugSettings()
	{
		// Builds a new object from the current field values on each call, so later edits to the
		// boolean and integer settings on the asset don't reach results already returned.
		return new DebugSettings
		{
			debugMode = this.debugMode,
			ignoreMaxPlayersLimit = this.ignoreMaxPlayersLimit,
			disableWinConditions = this.disableWinConditions,
			useDebugRoles = this.useDebugRoles,
			debugRoles = this.debugRoles,
			disableDraftRules = this.disableDraftRules,
			useDebugTaskIds = this.useDebugTaskIds,
			debugTaskIds = this.debugTaskIds,
			disableHunts = this.disableHunts,
			disableWallCollisionCheck = this.disableWallCollisionCheck,
			debugQuickPlaySettings = this.debugQuickPlaySettings,
			useDebugSabotageConfig = this.useDebugSabotageConfig,
			debugSabotageConfig = this.debugSabotageConfig
		};
	}

	public bool debugMode;

	/// <summary>
	/// Start-up checks of the main manager: the leak (cheat) detectors, and logging each region found by ping.
	/// </summary>
	public bool enableLeakDetection;

	/// <summary>
	/// Neither this flag nor enableLeakDetection is copied into DebugSettings.
	/// </summary>
	public bool enableRegionPingInfo;

	public bool ignoreMaxPlayersLimit;

	public bool disableWinConditions;

	public bool useDebugRoles;

	[Tooltip("Can be used for Classic or Draft Modes. It will select (not randomly) the role(s) in the order. Please put at least 1 Goose, 1 Neutral and 1 Duck role.")]
	[SearchableEnum]
	public RoleType[] debugRoles;

	[Tooltip("Can be used to disable all draft rules, making every role potentially available")]
	public bool disableDraftRules;

	public bool useDebugTaskIds;

	[Tooltip("Can be used to add guaranteed tasks to all players. Use the string task Id of the tasks you want to assign")]
	public string[] debugTaskIds;

	[Tooltip("Hunts will not trigger")]
	public bool disableHunts;

	[ReadOnly]
	public bool disableWallCollisionCheck;

	[Tooltip("Can be used to disable firebase from overriding quickplay settings")]
	public bool debugQuickPlaySettings;

	public bool useDebugSabotageConfig;

	public int debugSabotageConfig;
}
