/*
 * Ties a user id and a custom flag to a CosmeticsData. It flattens them to [userId, isCustom,
 * encoded cosmetics], with the cosmetics nested as their own array. Decode returns null when given
 * fewer than three items.
 */
using System;

[Serializable]
public class CosmeticSetupData
{
    public string userId;
    public bool isCustom;
    public CosmeticsData cosmetics;

    /// <summary>
    /// Decodes the nested array here, so cosmetics is null when that array has fewer than nine
    /// items.
    /// </summary>
    public CosmeticSetupData(string _userId, bool _isCustom, object[] _cosmeticsData)
    {
        userId = _userId;
        isCustom = _isCustom;
        cosmetics = CosmeticsData.Decode(_cosmeticsData);
    }
    public CosmeticSetupData(string _userId, bool _isCustom, CosmeticsData _cosmeticsData)
    {
        userId = _userId;
        isCustom = _isCustom;
        cosmetics = _cosmeticsData;
    }

    public static object[] Encode(CosmeticSetupData _data)
    {
        object[] objArray = null;

        string userId = _data.userId;
        bool isCustom = _data.isCustom;
        // CosmeticsData.Encode reads fields of its argument, so cosmetics must not be null.
        object[] cosmeticsData = CosmeticsData.Encode(_data.cosmetics);



        objArray = new object[] { userId, isCustom, cosmeticsData };

        return objArray;
    }

    public static CosmeticSetupData Decode(object[] _data)
    {
        if (_data.Length < 3)
        {
            return null;
        }
        CosmeticsData data = CosmeticsData.Decode((object[])_data[2]);
        CosmeticSetupData option = new CosmeticSetupData((string)_data[0], (bool)_data[1], data
    );
        return option;
    }

}
