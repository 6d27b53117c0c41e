using System;

namespace Objects
{
    /// <summary>
    /// One of the player's items in the game data: the item and, for early access, how many days it lasts.
    /// </summary>
    [Serializable]
    public class UserUnlockableGGDResponse
    {
        public GGDItem item;
        public int accessDays;
    }
}
