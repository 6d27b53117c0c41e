/*
 * Holds an AI entity's number, unique id and type, and flattens them to an object array and back
 * for replication. Encode writes them in the order entityNumber, uniqueId, type as a byte. Decode
 * reads them in that same order and returns null when fewer than three items arrive.
 */
using GooseGoosePlugin.Engine.AI;
using System;
using UnityEngine;

/// <summary>
/// Class used to replicate an entity !
/// </summary>
[Serializable]
public partial class AIEntityData
{
    public int entityNumber;
    public string uniqueId;
    public EAIEntityType type;

    public AIEntityData(int _entityNumber, string _uniqueId, EAIEntityType _type)
    {
        entityNumber = _entityNumber;
        uniqueId = _uniqueId;
        type = _type;
    }

    /// <summary>
    /// Lets Decode rebuild the enum from the byte that Encode writes.
    /// </summary>
    public AIEntityData(int _entityNumber, string _uniqueId, byte _type) : this(_entityNumber, _uniqueId, (EAIEntityType)_type) { }

    /// <summary>
    /// Serialize the entity
    /// </summary>
    public static object[] Encode(AIEntityData _data)
    {
        object[] objArray = null;

        int entityNumber = _data.entityNumber;
        string uniqueId = _data.uniqueId;
        EAIEntityType type = _data.type;

        objArray = new object[] { entityNumber, uniqueId, (byte)type };

        return objArray;
    }

    public static AIEntityData Decode(object[] _data)
    {
        if (_data.Length < 3)
        {
            return null;
        }

        // Casts must match Encode: slot 0 must be a boxed int, slot 1 a string and slot 2 a boxed
        // byte. Any other boxed type throws InvalidCastException.
        AIEntityData playerData = new AIEntityData((int)_data[0], (string)_data[1], (byte)_data[2]);

        return playerData;
    }
}
