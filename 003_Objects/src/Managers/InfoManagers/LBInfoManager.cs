using System;
using Objects;

namespace Managers.InfoManagers
{
    /// <summary>The leaderboard as the backend last sent it: the players ranked by their white stars.</summary>
    public class LBInfoManager
    {
        public static LBInfoManager Instance { get; } = new LBInfoManager();

        /// <summary>A player's line of the leaderboard.</summary>
        [Serializable]
        public class LBEntry
        {
            public string UserID;
            public string NickName;
            public int WhiteStars;
            public int Rank;
        }

        [Serializable]
        public class LBBackendResponse : BackendResponse
        {
            public LBEntry[] body;
        }

        public LBEntry[] Entries { get; private set; } = new LBEntry[0];

        /// <summary>Raised when new leaderboard data came.</summary>
        public event Action OnLBDataUpdated;

        /// <summary>Asks the backend for the leaderboard; a failed request leaves the last data.</summary>
        public async void UpdateLBData()
        {
            var result = await BackendManager.Instance.Get<LBBackendResponse>(BackendManager.Instance.APIGateWayUrl + "/leaderboard");
            if (result.Status != EApiResponse.SUCCESS || result.Object?.body == null)
                return;
            Entries = result.Object.body;
            OnLBDataUpdated?.Invoke();
        }
    }
}
