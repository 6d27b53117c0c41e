using System.Collections.Generic;
using Handlers;
using Handlers.GameHandlers.PlayerHandlers;
using UnityEngine;

namespace Objects.PlayerRoles.Classic
{
    /// <summary>
    /// Who targets whom: the marks the classic roles put on players (targeteer id to targetee ids).
    /// </summary>
    public class TargeteeMarker : MonoBehaviour
    {
        private static readonly Dictionary<string, HashSet<string>> marks = new Dictionary<string, HashSet<string>>();

        public void ServerMark(string targeteerId, string targeteeId)
        {
            if (!marks.TryGetValue(targeteerId, out var targetees)) marks[targeteerId] = targetees = new HashSet<string>();
            targetees.Add(targeteeId);
        }

        public void ServerUnmark(string targeteerId, string targeteeId)
        {
            if (targeteerId != null && marks.TryGetValue(targeteerId, out var targetees)) targetees.Remove(targeteeId);
        }

        public static bool IsMarkedBy(string targeteerId, string targeteeId) =>
            targeteerId != null && marks.TryGetValue(targeteerId, out var targetees) && targetees.Contains(targeteeId);
    }

    /// <summary>
    /// The players kidnappers hold in the cage (kidnapper id to kidnapped id).
    /// </summary>
    public class KidnappedMarker : MonoBehaviour
    {
        private static readonly Dictionary<string, string> kidnapped = new Dictionary<string, string>();

        /// <summary>The marker of the last kidnapper role that reached it.</summary>
        public static KidnappedMarker instance;

        private void Awake() => instance = this;

        public void ServerAdd(string kidnapperId, string kidnappedId) => kidnapped[kidnapperId] = kidnappedId;

        public void ServerRemove(string kidnapperId)
        {
            if (kidnapperId != null) kidnapped.Remove(kidnapperId);
        }

        /// <summary>The player this marker's kidnapper holds; false when it holds none.</summary>
        public bool TryGetKidnappedPlayerEntity(out PlayableEntity entity)
        {
            entity = null;
            var kidnapper = Kidnapper.instance;
            return kidnapper != null && kidnapper.PlayerId != null
                && kidnapped.TryGetValue(kidnapper.PlayerId, out var id)
                && PlayableEntity.TryGetEntity(id, out entity);
        }
    }

    /// <summary>
    /// The kidnapping scene: the spotlight on each kidnapper's target.
    /// </summary>
    public static class Kidnapping
    {
        private static readonly HashSet<Kidnapper> spotlighted = new HashSet<Kidnapper>();

        public static bool HasSpotlight(Kidnapper kidnapper) => spotlighted.Contains(kidnapper);

        public static void AddSpotlight(Kidnapper kidnapper) => spotlighted.Add(kidnapper);

        public static void RemoveSpotlight(Kidnapper kidnapper) => spotlighted.Remove(kidnapper);
    }
}
