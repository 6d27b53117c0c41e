/*
 * Serializable end-of-round payload made of a uid, achievement and material arrays, a pet id and
 * the earned miles. Its constructor takes dictionaries, while the fields store arrays.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EndOfGameData
{
	public EndOfGameData(string id, Dictionary<int, EndOfGameAchievements> achievement, Dictionary<string, EndOfGameMaterials> material, string PetId, string flightConfigId, int earnedMilesThisRound)
	{
	}

	public string uid;

	public EndOfGameAchievements[] achievements;

	public EndOfGameMaterials[] materials;

	public string petId;

	public PlayerEarnedMiles earnedMiles;
}
