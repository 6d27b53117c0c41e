using System;

namespace Objects
{
    public partial class GGDDataBody
    {
        /// <summary>The signed-in player's record; null when the data is not a player's.</summary>
        public GGDUser user;
        /// <summary>The items whose data the reply names.</summary>
        public GGDItem[] items = new GGDItem[0];
        /// <summary>Older data records this one continues from (newest first).</summary>
        public GGDDataBody[] ancestors;
        public GGDItemCollection eaCollection;
        public AmazonConfig amazonConfig;
        public bool? superBanned;
        public bool serviceDown;
    }

    /// <summary>
    /// The player's record in the game data.
    /// </summary>
    [Serializable]
    public class GGDUser
    {
        public GGDItemCollection userUnlockables;
        public TutorialStatus tutorial;
        public int xpBoostRate;
        public long xpBoostRemainingTimeMs;
        public long serverRollbackTimeLeft;
        public GGDItem[] ancestors;
    }

    /// <summary>
    /// An item of the game data, by id.
    /// </summary>
    [Serializable]
    public class GGDItem
    {
        public string id;
    }

    /// <summary>
    /// A list of the player's items.
    /// </summary>
    [Serializable]
    public class GGDItemCollection
    {
        public UserUnlockableGGDResponse[] items;
    }
}
