namespace SolnoNia
{
    public partial class SolnoNia_LevelBalancing
    {
        /// <summary>Whether the level is played in the power plant maze (its own ghost house).</summary>
        public bool isPowerPlant;

        /// <summary>Extra standalone collectables placed at random, beyond one per type.</summary>
        public int supplementStandalonesPerType;

        /// <summary>A copy the level can change (frenzy speeds and timer) without touching the asset.</summary>
        public SolnoNia_LevelBalancing DeepCopy() => Instantiate(this);
    }
}
