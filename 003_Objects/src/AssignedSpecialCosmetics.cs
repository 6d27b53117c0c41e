/*
 * Pairs an entity id with its special hat and clothes. It flattens each pair to the nested array
 * [entityId, [hat, clothes]], and lists to arrays of such entries, and back. An empty list encodes
 * to null, and a null or empty array decodes to null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public partial class AssignedSpecialCosmetics
{
    public string entityId;
    public SpecialCosmetics cosmetics;
    public AssignedSpecialCosmetics(string _entityId, SpecialCosmetics _cosmetics) {
        entityId = _entityId;
        cosmetics = _cosmetics;
    }

    /// <summary>
    /// Reads _data.cosmetics directly, so the cosmetics must be set.
    /// </summary>
    public static object[] Encode(AssignedSpecialCosmetics _data) {
        object[] specialCosmetics = {
            _data.cosmetics.hat,
            _data.cosmetics.clothes
        };
        object[] encodedData = {
            _data.entityId,
            specialCosmetics
        };
        return encodedData;
    }

    public static AssignedSpecialCosmetics Decode(object[] _data) {
        if (_data.Length < 2)
        {
            return null;
        }
        // A non-string id or a null cosmetics slot returns null instead of throwing.
        if (!(_data[0] is String) || _data[1] == null)
        {
            return null;
        }
        string entityId = (string)_data[0];
        object[] cosmeticsData = (object[])_data[1];
        // The inner array must hold at least two strings, hat then clothes, as Encode writes them.
        SpecialCosmetics specialCosmetics = new SpecialCosmetics((string)cosmeticsData[0], (string)cosmeticsData[1]);

        AssignedSpecialCosmetics assignedSpecialCosmetics = new AssignedSpecialCosmetics(entityId, specialCosmetics);
        return assignedSpecialCosmetics;
    }

    public static object[] EncodeList(IList<AssignedSpecialCosmetics> _data) {
        object[] objArray = null;
        // An empty list yields null, not an empty array, and DecodeList turns that null back into
        // null.
        if (_data.Count > 0) {
            objArray = new object[_data.Count];

            for (int i = 0; i < _data.Count; i++)
            {
                AssignedSpecialCosmetics slot = _data[i];

                objArray[i] = AssignedSpecialCosmetics.Encode(slot);
            }
        }
        return objArray;
    }

    public static List<AssignedSpecialCosmetics> DecodeList(object[] _data) {

        if (_data == null || _data.Length <= 0)
        {
            return null;
        }

        AssignedSpecialCosmetics[] result = new AssignedSpecialCosmetics[_data.Length];

        for (int i = 0; i < _data.Length; i++)
        {
            object[] slotData = (object[])_data[i];
            var cosmetics = AssignedSpecialCosmetics.Decode(slotData);
            // A slot that Decode rejects stays null, so the returned list can contain null
            // entries.
            result[i] = cosmetics;
        }
        return new List<AssignedSpecialCosmetics>(result);
    }

}
