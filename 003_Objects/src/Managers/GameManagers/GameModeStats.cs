using System.Collections.Generic;
using System.Linq;

namespace Managers.GameManagers
{
    /// <summary>The yes/no stats a mode records in a match, for each stat and role.</summary>
    public class GameModeStats
    {
        private readonly Dictionary<(EStatID stat, RoleType role), bool> boolStats = new Dictionary<(EStatID, RoleType), bool>();

        public void RecordBoolStat(bool value, EStatID stat, RoleType role) => boolStats[(stat, role)] = value;

        /// <summary>The stats recorded as true for the role.</summary>
        public List<EStatID> TrueStats(RoleType role) => boolStats.Where(s => s.Key.role == role && s.Value).Select(s => s.Key.stat).ToList();
    }
}
