/*
 * Wraps an array of CosmeticSetupData. It converts a list of them to an object array whose entries
 * are [userId, isCustom, encoded cosmetics], the same layout CosmeticSetupData.Encode uses, and
 * back. An empty list encodes to null, and a null or empty array decodes to null.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class CosmeticSetupDataArray
{
    public CosmeticSetupData[] array;

    public CosmeticSetupDataArray(CosmeticSetupData[] _array) {
        array = _array;
    }
    public static object[] Encode(IList<CosmeticSetupData> _data)
    {
        object[] objArray = null;
        if (_data.Count > 0)
        {
            objArray = new object[_data.Count];

            for (int i = 0; i < _data.Count; i++)
            {
                CosmeticSetupData slot = _data[i];

                string userId = slot.userId;
                bool isCustom = slot.isCustom;

                object[] encodedPlayerData = CosmeticsData.Encode(slot.cosmetics);

                objArray[i] = new object[] { userId, isCustom, encodedPlayerData };
            }
        }

        return objArray;
    }

    public static CosmeticSetupDataArray Decode(object[] _data)
    {
        if (_data == null || _data.Length <= 0)
        {
            return null;
        }

        CosmeticSetupData[] decodedPlayerDatas = new CosmeticSetupData[_data.Length];
        // The wrapper holds the same array that the loop below fills, so it is complete once the
        // loop ends.
        CosmeticSetupDataArray cosmetics = new CosmeticSetupDataArray(decodedPlayerDatas);

        for (int i = 0; i < _data.Length; i++)
        {
            object[] slotData = (object[])_data[i];

            // Uses the object[] constructor, which decodes the nested cosmetics. Each slot needs
            // at least three items, or indexing throws.
            CosmeticSetupData playerData = new CosmeticSetupData((string)slotData[0], (bool)slotData[1], (object[])slotData[2]);

            decodedPlayerDatas[i] = playerData;
        }

        return cosmetics;
    }
}
