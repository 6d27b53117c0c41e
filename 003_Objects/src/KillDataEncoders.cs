/*
 * Serializable data classes: KillData holds an id, an entity type, a subtype byte and an overlap
 * flag; KillDataArray wraps an array of them; LevelData holds a level with partialXp and fullXp
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class KillData
{
	public string id;
	public EEntityType entityType;
	public byte entitySubType;
	public bool overlap;

	public KillData(string _id, EEntityType _entityType, byte _entitySubType, bool _overlap)
	{
		id = _id;
		entityType = _entityType;
		entitySubType = _entitySubType;
		overlap = _overlap;
	}

	public static KillData Empty() => null;

	public bool IsPlayer() => false;

	public static object[] Encode(KillData _data) => null;

	public static KillData Decode(object[] _data) => null;
}

[Serializable]
public class KillDataArray
{
	public KillData[] array;

	public KillDataArray(KillData[] _array)
	{
		array = _array;
	}

	/// <summary>
	/// Copies the list with ToArray, so later changes to the list do not reach the array; a null
	/// list gives a null array instead of throwing.
	/// </summary>
	public KillDataArray(List<KillData> _array) : this(_array?.ToArray()) { }

	public bool IsEmpty() => false;

	public static object[] Encode(IList<KillData> _data) => null;

	public static KillDataArray Decode(object[] _data) => null;
}

[Serializable]
public class LevelData
{
	public int level;
	public int partialXp;
	public int fullXp;

	/// <summary>
	/// Copy constructor that takes each field from data; a null argument throws
	/// NullReferenceException.
	/// </summary>
	public LevelData(LevelData data)
	{
		level = data.level;
		partialXp = data.partialXp;
		fullXp = data.fullXp;
	}
}
