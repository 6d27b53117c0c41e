using System.Collections.Generic;
using Handlers.GameHandlers.PlayerHandlers;

namespace Managers.PlayerManagers
{
    /// <summary>Each player's pose (how it moves) and the extra assets shown with it, by user id.</summary>
    public static class PlayerPoseManager
    {
        /// <summary>A player's pose and its extra assets by name.</summary>
        public class PoseInfo
        {
            public MovementController.MovementState State;
            public readonly Dictionary<string, object> ExtAsset = new Dictionary<string, object>();
        }

        private static readonly Dictionary<string, PoseInfo> poses = new Dictionary<string, PoseInfo>();

        public static void SetPlayerPose(string userId, MovementController.MovementState state) => GetPoseInfo(userId).State = state;

        /// <summary>The player's pose (a new one the first time).</summary>
        public static PoseInfo GetPoseInfo(string userId)
        {
            if (!poses.TryGetValue(userId, out PoseInfo info))
                poses[userId] = info = new PoseInfo();
            return info;
        }
    }
}
