/*
 * Serializable bundle of debug switches plus role, task id and sabotage config overrides, usable
 * through IDataFetchable. The constructor copies each of its fourteen arguments into the field of
 * the same name, and None yields a value with every member left at its default.
 */
using System;
using System.Collections.Generic;

[Serializable]
public struct DebugSettings : IDataFetchable
{
	/// <summary>
	/// The parameters come in the same order as the field declarations, so a swapped pair of bool
	/// arguments compiles silently and sets the wrong switch.
	/// </summary>
	public DebugSettings(bool _isInit, bool _debugMode, bool _ignoreMaxPlayersLimit, bool _disableWinConditions, bool _useDebugRoles, RoleType[] _debugRoles, bool _disableDraftRules, bool _useDebugTaskIds, string[] _debugTaskIds, bool _disableHunts, bool _disableWallCollisionCheck, bool _debugQuickPlaySettings, bool _useDebugSabotageConfig, int _debugSabotageConfig)
	{
		this.isInit = _isInit;
		this.debugMode = _debugMode;
		this.ignoreMaxPlayersLimit = _ignoreMaxPlayersLimit;
		this.disableWinConditions = _disableWinConditions;
		this.useDebugRoles = _useDebugRoles;
		this.debugRoles = _debugRoles;
		this.disableDraftRules = _disableDraftRules;
		this.useDebugTaskIds = _useDebugTaskIds;
		this.debugTaskIds = _debugTaskIds;
		this.disableHunts = _disableHunts;
		this.disableWallCollisionCheck = _disableWallCollisionCheck;
		this.debugQuickPlaySettings = _debugQuickPlaySettings;
		this.useDebugSabotageConfig = _useDebugSabotageConfig;
		this.debugSabotageConfig = _debugSabotageConfig;
	}

	/// <summary>
	/// default(DebugSettings) leaves every bool false, including isInit, both arrays null and
	/// debugSabotageConfig at 0.
	/// </summary>
	public static DebugSettings None()
	{
		return default(DebugSettings);
	}

	public bool IsInit()
	{
		return default(bool);
	}

	public Dictionary<string, object> ConvertToDictionary()
	{
		return null;
	}

	public void ApplyToObject(Dictionary<string, object> d)
	{
	}

	public bool isInit;

	public bool debugMode;

	public bool ignoreMaxPlayersLimit;

	public bool disableWinConditions;

	public bool useDebugRoles;

	/// <summary>
	/// The constructor stores the caller's array reference, so copies of this struct share one
	/// array with the caller.
	/// </summary>
	public RoleType[] debugRoles;

	public bool disableDraftRules;

	public bool useDebugTaskIds;

	/// <summary>
	/// As with debugRoles, this is the caller's array and not a copy.
	/// </summary>
	public string[] debugTaskIds;

	public bool disableHunts;

	public bool disableWallCollisionCheck;

	public bool debugQuickPlaySettings;

	public bool useDebugSabotageConfig;

	public int debugSabotageConfig;
}
