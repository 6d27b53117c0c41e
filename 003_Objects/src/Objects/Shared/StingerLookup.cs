/*
 * A serializable pair of a stinger id and theme names, with fixed ids for the empty, suicide and
 * explosive stingers.
 */
using System;
using System.Collections.Generic;

namespace Objects.Shared;

[Serializable]
public struct StingerLookup
{
	public const int EMPTY_STINGER_ID = 0;

	public const int SUICIDE_STINGER_ID = 7;

	public const int EXPLOSIVE_STINGER_ID = 17;

	public int stingerId;

	public string[] themes;

	public static int GetRandomPlayerStingerID()
	{
		return 0;
	}

	public static List<int> GetAllStingersFromTheme()
	{
		return null;
	}
}
