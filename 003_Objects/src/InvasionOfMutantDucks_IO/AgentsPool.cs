/*
 * Partial serializable struct that wraps a plain array of InvasionOfMutantDucks_IO_AgentBase
 * agents.
 */
using System;

namespace InvasionOfMutantDucks_IO;

[Serializable]
public partial struct AgentsPool
{
    public InvasionOfMutantDucks_IO_AgentBase[] pool;
}
