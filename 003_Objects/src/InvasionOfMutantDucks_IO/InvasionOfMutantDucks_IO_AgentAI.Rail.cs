using MelvoNo.Rails;

namespace InvasionOfMutantDucks_IO
{
    public partial class InvasionOfMutantDucks_IO_AgentAI
    {
        /// <summary>
        /// Puts a freshly spawned enemy on its rail with its type's stats from the level's config,
        /// then shows it when asked.
        /// </summary>
        public void Init(Rail _rail, bool _activate)
        {
            InvasionOfMutantDucks_IO_Level _level = level != null ? level : FindObjectOfType<InvasionOfMutantDucks_IO_Level>();
            EntityStats _stats = stats;
            if (_level != null && _level.Config != null && _level.Config.enemyStats != null)
                _level.Config.enemyStats.TryGetValue(type, out _stats);

            InitAI(_level, type, _stats, _rail);
            gameObject.SetActive(_activate);
        }
    }

    /// <summary>The big mothership; killing one counts for the panel's easter-egg achievement.</summary>
    public class InvasionOfMutantDucks_IO_AgentMothershipBoss : InvasionOfMutantDucks_IO_AgentAI
    {
    }

    /// <summary>The medium ship; a round won without killing one counts for an achievement.</summary>
    public class InvasionOfMutantDucks_IO_AgentMediumShip : InvasionOfMutantDucks_IO_AgentAI
    {
    }
}
