/*
 * Holds a player's nine cosmetic slots: a feather value as an int and eight string item ids.
 * Empty() fills every slot with its CST_EMPTY placeholder. Encode and Decode map the slots to and
 * from a fixed nine-item object array. The copy constructor copies all nine fields.
 */
using System;

[Serializable]
public partial class CosmeticsData
{
    public int feather;
    public string hat;
    public string clothes;
    public string eyes;
    public string fart;
    public string pet;
    public string stinger;
    public string banner;
    public string card;
    /// <summary>
    /// The feather value that Empty() uses. The CST_EMPTY string constants below are the
    /// placeholder ids for the other eight slots.
    /// </summary>
    public const int CST_EMPTY_FEATHER = 7;
    public const string CST_EMPTY_HATS = "empty_Hats";
    public const string CST_EMPTY_CLOTHES = "empty_Clothes";
    public const string CST_EMPTY_EYES = "empty_Eyes";
    public const string CST_EMPTY_FARTS = "empty_Farts";
    public const string CST_EMPTY_PETS = "empty_Pets";
    public const string CST_EMPTY_STINGERS = "empty_Stingers";
    public const string CST_EMPTY_CARDS = "empty_Cards";
    public const string CST_EMPTY_BANNERS = "empty_Banners";
    public const int CST_MAX_FEATHER_COLORS = 20;

    public CosmeticsData(
            int _feather,
            string _hat,
            string _clothes,
            string _eyes,
            string _fart,
            string _pet,
            string _stinger,
            string _banner,
            string _card
        )
    {
        feather = _feather;
        hat = _hat;
        clothes = _clothes;
        eyes = _eyes;
        fart = _fart;
        pet = _pet;
        stinger = _stinger;
        banner = _banner;
        card = _card;
    }

    /// <summary>
    /// Strings are immutable, so copying the references gives an independent copy. All nine fields
    /// are assigned, though not in declaration order.
    /// </summary>
    public CosmeticsData(CosmeticsData cosmeticsData) {
        feather = cosmeticsData.feather;
        hat = cosmeticsData.hat;
        eyes = cosmeticsData.eyes;
        clothes = cosmeticsData.clothes;
        pet = cosmeticsData.pet;
        stinger = cosmeticsData.stinger;
        banner = cosmeticsData.banner;
        card = cosmeticsData.card;
        fart = cosmeticsData.fart;
    }

    public static CosmeticsData Empty() {
        return new CosmeticsData(
            CST_EMPTY_FEATHER,
            CST_EMPTY_HATS,
            CST_EMPTY_CLOTHES,
            CST_EMPTY_EYES,
            CST_EMPTY_FARTS,
            CST_EMPTY_PETS,
            CST_EMPTY_STINGERS,
            CST_EMPTY_BANNERS,
            CST_EMPTY_CARDS
        );
    }

    /// <summary>
    /// Serialize the player
    /// </summary>
    public static object[] Encode(CosmeticsData _data)
    {
        object[] objArray = null;

        int feather = _data.feather;
        string hat = _data.hat;
        string clothes = _data.clothes;
        string eyes = _data.eyes;
        string fart = _data.fart;
        string pet = _data.pet;
        string stinger = _data.stinger;
        string banner = _data.banner;
        string card = _data.card;

        // The slot order is the wire format: 0 feather, 1 hat, 2 clothes, 3 eyes, 4 fart, 5 pet, 6
        // stinger, 7 banner, 8 card. Decode reads the same indices.
        objArray = new object[] {
            feather,
            hat,
            clothes,
            eyes,
            fart,
            pet,
            stinger,
            banner,
            card
        };

        return objArray;
    }

    public static CosmeticsData Decode(object[] _data)
    {
        // Fewer than nine items gives null, which CosmeticSetupData then stores as its cosmetics.
        // Extra items are ignored.
        if (_data.Length < 9)
        {
            return null;
        }

        // Slot 0 must be a boxed int. The string slots may be null, because casting null to string
        // succeeds.
        CosmeticsData playerData = new CosmeticsData(
            (int)_data[0],
            (string)_data[1],
            (string)_data[2],
            (string)_data[3],
            (string)_data[4],
            (string)_data[5],
            (string)_data[6],
            (string)_data[7],
            (string)_data[8]
        );

        return playerData;
    }
}
