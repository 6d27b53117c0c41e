using System;

namespace Objects
{
    /// <summary>
    /// A player's account: its id and its PlayFab id.
    /// </summary>
    [Serializable]
    public class AccountInfo
    {
        public string Uuid;
        public string PlayfabId;
    }
}
