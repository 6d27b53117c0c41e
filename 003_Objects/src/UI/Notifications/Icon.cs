namespace UI.Notifications
{
    /// <summary>A catalog item's picture.</summary>
    [System.Serializable]
    public class Icon
    {
        public UnityEngine.Sprite Sprite;
    }

    /// <summary>The ids of the cosmetic kinds a player's active cosmetics are kept under.</summary>
    public static class HatData
    {
        public const string COSMETIC_ID = "Hat";
    }

    public static class ClothesData
    {
        public const string COSMETIC_ID = "Clothes";
    }

    public static class EyesData
    {
        public const string COSMETIC_ID = "Eyes";
    }

    public static class BodyData
    {
        public const string COSMETIC_ID = "Body";
    }
}
