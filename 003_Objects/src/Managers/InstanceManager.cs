using System.Collections.Generic;
using Managers.GameManagers;

namespace Managers
{
    /// <summary>
    /// The match's shared services as the AI entities reach them: the rooms' path bookkeeping, the
    /// session's lists of alive and spectatable entities, and the timers that run their coroutines.
    /// </summary>
    public static class InstanceManager
    {
        public static readonly RaycastManager RaycastManager = new RaycastManager();

        public static readonly GameSessionManager GameSessionManager = new GameSessionManager();

        public static TimerManager TimerManager => StaticInstanceHandler<TimerManager>.Instance;

        public static WeaponsManager WeaponsManager => StaticInstanceHandler<WeaponsManager>.Instance;
    }

    /// <summary>Counts, per room, how often its important paths were asked to be recalculated.</summary>
    public partial class RaycastManager
    {
        private readonly Dictionary<string, int> pathRevisions = new Dictionary<string, int>();

        public int GetPathRevision(string roomId) => roomId != null && pathRevisions.TryGetValue(roomId, out int revision) ? revision : 0;

        public void RecalculateImportantPaths(string roomId)
        {
            if (roomId != null)
                pathRevisions[roomId] = GetPathRevision(roomId) + 1;
        }
    }

    /// <summary>The keys of the session's alive entities and of those that can be spectated.</summary>
    public partial class GameSessionManager
    {
        public readonly HashSet<string> AlivePlayers = new HashSet<string>();

        public readonly HashSet<string> CanBeSpectated = new HashSet<string>();

        public void RemoveEntityFromAlivePlayersList(string key) => AlivePlayers.Remove(key);

        public void RemoveEntityFromCanBeSpectatedList(string key) => CanBeSpectated.Remove(key);
    }
}
