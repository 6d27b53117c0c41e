using UnityEngine.Events;

namespace InvasionOfMutantDucks_IO;

/// <summary>
/// The pool as the panel and the level use it. The pool is a struct handed around by copy, so
/// everything acts on the shared agents array: free agents are the inactive ones.
/// </summary>
public partial struct AgentsPool
{
    /// <summary>Listeners added here hear every agent of the pool being killed.</summary>
    public KilledEvent OnAgentKilled => new KilledEvent(pool);

    /// <summary>Readies the pool for a level: every agent starts free.</summary>
    public void Setup(InvasionOfMutantDucks_IO_Level _level) => ClearAgents();

    /// <summary>Puts every agent back in the pool.</summary>
    public void ClearAgents()
    {
        if (pool == null) return;
        foreach (InvasionOfMutantDucks_IO_AgentBase _agent in pool)
        {
            if (_agent != null) _agent.gameObject.SetActive(false);
        }
    }

    /// <summary>Hands out the first inactive enemy of the pool, activated.</summary>
    public bool TryDrawAgent(out InvasionOfMutantDucks_IO_AgentAI _agent)
    {
        _agent = null;
        if (pool == null) return false;
        foreach (InvasionOfMutantDucks_IO_AgentBase _candidate in pool)
        {
            if (_candidate is InvasionOfMutantDucks_IO_AgentAI _ai && !_ai.gameObject.activeSelf)
            {
                _ai.gameObject.SetActive(true);
                _agent = _ai;
                return true;
            }
        }
        return false;
    }

    public void StopPool() => ClearAgents();

    /// <summary>The pool's kill event: a listener joins every agent's OnAgentKilled.</summary>
    public readonly struct KilledEvent
    {
        private readonly InvasionOfMutantDucks_IO_AgentBase[] agents;

        public KilledEvent(InvasionOfMutantDucks_IO_AgentBase[] _agents) => agents = _agents;

        public void AddListener(UnityAction<InvasionOfMutantDucks_IO_AgentAI> _listener)
        {
            if (agents == null) return;
            foreach (InvasionOfMutantDucks_IO_AgentBase _agent in agents)
            {
                if (_agent != null) _agent.OnAgentKilled += _killed => _listener(_killed as InvasionOfMutantDucks_IO_AgentAI);
            }
        }
    }
}
