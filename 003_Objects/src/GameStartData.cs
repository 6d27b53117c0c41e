/*
 * Serializable start-of-game data for one player: role key and value arrays, known teammates,
 * spawn position, real and fake tasks, special and assassin targets, the unknown player count, the
 * sabotage config and a mimic flag. It is built from an object array and turned back into one with
 * ToNetworkData.
 */
using System;

[Serializable]
public class GameStartData
{
	public GameStartData(string[] _assignedRolesKeys, short[] _assignedRolesValues, string[] _knownTeammates, bool _otherTeamsAreKnown, int _spawnPosition, string[] _realTasks, string[] _fakeTasks, string[] _specialTargets, short[] _assassinTargets, byte _numberOfUnknownPlayers, int _sabotageConfig, bool _hasMimic)
	{
	}

	public GameStartData(object[] _data)
	{
	}

	public object[] ToNetworkData()
	{
		return null;
	}

	public string[] assignedRolesKeys;

	public short[] assignedRolesValues;

	public string[] knownTeammates;

	public bool otherTeamsAreKnown;

	public int spawnPosition;

	public string[] realTasks;

	public string[] fakeTasks;

	public string[] specialTargets;

	public short[] assassinTargets;

	public byte numberOfUnknownPlayers;

	public int sabotageConfig;

	public bool hasMimic;
}
