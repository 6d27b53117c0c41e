/*
 * Serializable wrapper around an EntityData array that can be built from an array or a List. Its
 * static Encode and Decode methods work on object arrays.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EntityDataArray
{
	public EntityDataArray(EntityData[] _array)
	{
	}

	public EntityDataArray(List<EntityData> _array)
	{
	}

	public bool IsEmpty()
	{
		return default(bool);
	}

	public static object[] Encode(IList<EntityData> _data)
	{
		return null;
	}

	public static EntityDataArray Decode(object[] _data)
	{
		return null;
	}

	public EntityData[] array;
}
