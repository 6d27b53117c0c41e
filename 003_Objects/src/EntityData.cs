/*
 * Serializable struct that identifies an entity by string id, with an EEntityType and an
 * EAIEntityType subtype. A second constructor takes both types as bytes, and the static Encode and
 * Decode methods map it to and from an object array.
 */
using System;
using GooseGoosePlugin.Engine.AI;

[Serializable]
public struct EntityData
{
	public EntityData(string _id, EEntityType _type, EAIEntityType _subType)
	{
		this.id = null;
		this.type = default(EEntityType);
		this.subType = default(EAIEntityType);
	}

	public EntityData(string _id, byte _type, byte _subType)
	{
		this.id = null;
		this.type = default(EEntityType);
		this.subType = default(EAIEntityType);
	}

	public static object[] Encode(EntityData _data)
	{
		return null;
	}

	public static EntityData Decode(object[] _data)
	{
		return default(EntityData);
	}

	public string id;

	public EEntityType type;

	public EAIEntityType subType;
}
