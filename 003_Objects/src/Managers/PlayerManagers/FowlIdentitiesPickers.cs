using System.Collections.Generic;

namespace Managers.PlayerManagers
{
    /// <summary>The players picked for each fowl identity of the match, by user id.</summary>
    public class FowlIdentities
    {
        /// <summary>The players on the spies' side, and on the crew's.</summary>
        public readonly List<string> spiesPlayerIds = new List<string>();
        public readonly List<string> crewPlayerIds = new List<string>();

        public readonly List<string> assassins = new List<string>();
        public readonly List<string> snipers = new List<string>();
        public readonly List<string> Mimes = new List<string>();
        public readonly List<string> saboteurs = new List<string>();
        public readonly List<string> spies = new List<string>();
        public readonly List<string> rabbits = new List<string>();
    }

    /// <summary>The fowl identities picked for the match.</summary>
    public static class FowlIdentitiesPickers
    {
        public static FowlIdentities fowlIdentities = new FowlIdentities();
    }

    public static class CollectionPrintExtensions
    {
        /// <summary>The items, comma separated.</summary>
        public static string Print<T>(this IEnumerable<T> items) => items == null ? string.Empty : string.Join(", ", items);
    }
}
