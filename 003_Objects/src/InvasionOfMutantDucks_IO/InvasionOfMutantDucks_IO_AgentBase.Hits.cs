namespace InvasionOfMutantDucks_IO
{
    public abstract partial class InvasionOfMutantDucks_IO_AgentBase
    {
        /// <summary>The agent's own identity, unique among live objects; the wave system matches agents by it.</summary>
        public int Id => GetInstanceID();

        /// <summary>A projectile's hit: the killer only tells who fired, the damage is the agent's usual hit.</summary>
        public void TakeHit(int _power, EKillerType _killer) => Hit(_power);
    }
}
